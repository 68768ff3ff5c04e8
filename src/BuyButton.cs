/*
 * On click, has the Hud's selected building build this button's unitType; a building must be
 * selected, since nothing checks for null.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour
{
    [SerializeField]
    private Hud hud;
    [SerializeField]
    private InvasionUnit.UnitType unitType;

    void Start()
    {

    }

    public void OnClick()
    {
        Building selectedBuilding = hud.SelectedBuilding;
        UnitBuilder unitBuilder = selectedBuilding.UnitBuilder;
        unitBuilder.BuildUnit(unitType);
    }
}
