/*
 * Stores the last selected building and shows the footer with its unit-build panel only when that
 * building belongs to the local player; the footer starts hidden.
 */
using UnityEngine;

public class Hud : MonoBehaviour
{
    [SerializeField]
    private GameObject footer;
    [SerializeField]
    private BuildingItemDisplay buildingItemDisplay;
    [SerializeField]
    private GameObject buyButtons;

    private Building selectedBuilding;

    public Building SelectedBuilding
    {
        get { return selectedBuilding; }
    }

    public void Start()
    {
        footer.SetActive(false);
    }

    public void SelectBuilding(Building building)
    {
        // A null or opponent building is still stored as SelectedBuilding, which BuyButton reads.
        selectedBuilding = building;

        if (building != null && building.PlayerNum == GameController.Instance.LocalPlayerNum)
        {
            footer.SetActive(true);
            buildingItemDisplay.Set(building.UnitBuilder);
        }
        else
        {
            footer.SetActive(false);
        }
    }
}
