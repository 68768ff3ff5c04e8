/*
 * Shows what a unit builder is producing, with an icon for the unit type and a fill bar for
 * progress. Set binds a builder, and FixedUpdate polls it every physics step. The panel is shown
 * while a unit is in production and hidden otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingItemDisplay : MonoBehaviour
{
    [SerializeField]
    Sprite unitImage_Melee;
    [SerializeField]
    Sprite unitImage_ShortRange;
    [SerializeField]
    Sprite unitImage_LongRange;
    [SerializeField]
    GameObject display;
    [SerializeField]
    GameObject percentFill;
    [SerializeField]
    Image itemImage;

    UnitBuilder unitBuilder;

    public void FixedUpdate()
    {
        UpdateDisplay();
    }

    public void Set(UnitBuilder unitBuilder)
    {
        this.unitBuilder = unitBuilder;
        if (this.unitBuilder.IsBuildingUnit)
        {
            display.SetActive(true);
            itemImage.sprite = GetSprite(this.unitBuilder.BuildingUnitType);
            UpdateDisplay();
        }
        else
        {
            display.SetActive(false);
        }
    }

    private void UpdateDisplay()
    {
        if (unitBuilder != null && unitBuilder.IsBuildingUnit)
        {
            if (!display.activeSelf)
            {
                display.SetActive(true);
                // The sprite is reassigned only when the panel reappears.
                itemImage.sprite = GetSprite(unitBuilder.BuildingUnitType);
            }
            Vector3 scale = percentFill.transform.localScale;
            // The bar's height is the part still to build, so at 0.25 complete the y scale is
            // 0.75, shrinking to 0 when done.
            percentFill.transform.localScale =
                new Vector3(scale.x,
                            1 - unitBuilder.PercentComplete,
                            scale.z);
        }
        else
        {
            display.SetActive(false);
        }
    }

    private Sprite GetSprite(InvasionUnit.UnitType unitType)
    {
        // Unit types without a case give a null sprite.
        Sprite retVal = null;
        switch (unitType)
        {
            case InvasionUnit.UnitType.Melee:
                retVal = unitImage_Melee;
                break;
            case InvasionUnit.UnitType.ShortRange:
                retVal = unitImage_ShortRange;
                break;
            case InvasionUnit.UnitType.LongRange:
                retVal = unitImage_LongRange;
                break;
        }
        return retVal;
    }
}
