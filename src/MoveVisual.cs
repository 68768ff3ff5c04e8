using UnityEngine;

/// <summary>
/// The marker at the spot a unit was sent to.
/// </summary>
public class MoveVisual : MonoBehaviour
{
    public bool IsShowing
    {
        get { return gameObject.activeSelf; }
    }

    /// <summary>
    /// newOrder is false when the marker comes back for a reselected unit that is still on its way.
    /// </summary>
    public void Show(Vector3 position, bool newOrder)
    {
        transform.position = position;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
