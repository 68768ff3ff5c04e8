using UnityEngine;

/// <summary>
/// The pause modal of the game screen. While its panel is open the game time stands still and
/// GamePaused is true.
/// </summary>
public class PauseModal : MonoBehaviour
{
    private static bool gamePaused = false;

    public static bool GamePaused
    {
        get { return gamePaused; }
    }

    void OnEnable()
    {
        gamePaused = true;
        Time.timeScale = 0f;
    }

    // Also runs when the scene is left with the modal open.
    void OnDisable()
    {
        gamePaused = false;
        Time.timeScale = 1f;
    }

    public void Open()
    {
        Sounds.Instance.Play(Sounds.Instance.GS.select, 0.25f);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        Sounds.Instance.Play(Sounds.Instance.GS.select, 0.25f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes first, so the game time runs again for the delay before the results.
    /// </summary>
    public void Forfeit()
    {
        Close();
        GameController.Instance.ForfeitGame();
    }
}
