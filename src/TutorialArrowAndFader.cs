/*
 * Moves this object to a fixed world position for each tutorial step, always at height 0, so it
 * points at the relevant spot on the tutorial map.
 */
using UnityEngine;

public class TutorialArrowAndFader : MonoBehaviour
{
    public void ShowSelectUnit()
    {
        // The coordinates only match one map layout; moving a building in that map needs these
        // values moved too.
        gameObject.transform.position = new Vector3(0.43f, 0, -18.8f);
    }

    public void ShowMove()
    {
        gameObject.transform.position = new Vector3(-7, 0, -16);
    }

    public void ShowAttackTower()
    {
        gameObject.transform.position = new Vector3(0.5f, 0, 0.5f);
    }

    public void ShowAttackThrone()
    {
        gameObject.transform.position = new Vector3(-9.5f, 0, 5.5f);
    }
}
