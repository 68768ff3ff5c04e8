/*
 * Keeps the list of live InvasionUnits in a lazily created singleton. Units add themselves in
 * Start and remove themselves after dying, and GameOver drops the instance so the next access
 * starts with an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvasionUnitManager 
{
	private List<InvasionUnit> units;

	private static InvasionUnitManager instance;

	public static InvasionUnitManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InvasionUnitManager();
				Debug.Log("InvasionUnitManager  new InvasionUnitManager()");
			}
			
			return instance;
		}
	}

	public void GameOver()
	{
		instance = null;
	}

	public void AddUnit(InvasionUnit unit)
	{
		if(units == null)
		{
			units = new List<InvasionUnit>();
		}

		units.Add(unit);
	}

	public void RemoveUnit(InvasionUnit unit)
	{
		if(units != null)
		{
			units.Remove(unit);
		}
	}
	
	public List<InvasionUnit> GetUnits()
	{
		if(units == null)
		{
			units = new List<InvasionUnit>();
		}

		return units;
	}

	/// <summary>
	/// Turns off the selection highlight of every registered unit, skipping null entries.
	/// </summary>
	public void HideSelectionVisuals()
	{
		if(units == null)
		{
			return;
		}

		for(int i = 0; i < units.Count; i++) 
		{
			InvasionUnit invUnit = units[i];
			
			if(invUnit != null)
			{
				invUnit.UnitComponent.selectionVisual.SetActive(false);
			}		
		}
	}
}
