/*
 * Shows the player's unit count as text, appending "/" and the unit cap once a barracks exists.
 * UpdateCount redraws only when the count or the suffix changes. TriedToExceedMax plays the shake
 * trigger when UnitBuilder refuses a build.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitCountDisplay : MonoBehaviour
{
    [SerializeField]
    private Text countText;

    [SerializeField]
    private Animator anim;

    bool barracksExisted = false;

    private static UnitCountDisplay instance;
    public static UnitCountDisplay Instance
    {
        // Null until Awake runs; each new instance replaces the previous one.
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        // count starts at -1, so this first call always differs and draws "0".
        UpdateCount(0);
    }

    public void TriedToExceedMax ()
    {
        anim.SetTrigger("Shake");
    }

    void UpdateDisplay ()
    {
        countText.text = "" + count + suffix;
    }

    int count = -1;
    string suffix = string.Empty;
    public void UpdateCount (int count)
    {
        // Checked on every update until a barracks is found, using the building count with
        // argument 1; after that the suffix is fixed for this object's life.
        if (!barracksExisted && BuildingManager.Instance.GetBuildingCount(Building.BuildingType.Barracks, 1) > 0)
        {
            barracksExisted = true;
            suffix = "/" + UnitBuilder.MAX_UNITS;
            UpdateDisplay();
        }

        if (this.count != count)
        {
            this.count = count;
            UpdateDisplay();
        }
    }
}
