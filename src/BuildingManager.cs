/*
 * Keeps a process-wide list of live buildings and answers counts by type and owner. Building adds
 * itself on Start and removes itself before being destroyed. It is a plain class, not a component,
 * created lazily on first access.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildingManager 
{
    List<Building> buildings;
    static BuildingManager instance;
    public static BuildingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BuildingManager();
                Debug.Log("InvasionUnitManager" +
                          "  new InvasionUnitManager()");
            }
            return instance;
        }
    }

    public void GameOver()
    {
        // Dropping the instance makes the next access build a fresh manager with an empty list,
        // clearing the finished game's buildings.
        instance = null;
    }

    public void AddBuilding(Building b)
    {
        // The list is created on first use, so reads before any add give zero or an empty list.
        if (buildings == null)
        {
            buildings = new List<Building>();
        }
        buildings.Add(b);
    }

    /// <summary>
    /// Returns the live list itself, so callers see later adds and removals, and any change they
    /// make affects the manager.
    /// </summary>
    public List<Building> GetBuildings()
    {
        if (buildings == null)
        {
            buildings = new List<Building>();
        }
        return buildings;
    }

    public void RemoveBuilding(Building building)
    {
        if (buildings != null)
        {
            buildings.Remove(building);
        }
    }

    public int GetBuildingCount(Building.BuildingType type,int playerNum)
    {
        int retVal = 0;
        if (buildings != null)
        {
            for (int i = 0; i < buildings.Count; i++)
            {
                Building b = buildings[i];
                if (b.Type == type && b.PlayerNum == playerNum)
                {
                    retVal++;
                }
            }
        }
        return retVal;
    }

    public void HideSelectionVisuals()
    {
        if (buildings == null)
        {
            return;
        }
        for (int i = 0; i < buildings.Count; i++)
        {
            Building b = buildings[i];
            // Entries whose objects were destroyed without being removed compare equal to null and
            // are skipped.
            if (b != null)
            {
                b.selectionVisual.SetActive(false);
            }
        }
    }
}
