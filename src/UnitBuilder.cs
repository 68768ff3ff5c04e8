/*
 * Trains one unit at a time for its building. BuildUnit starts a timer when the unit cap allows
 * it, FixedUpdate advances that timer, and on completion a unit is spawned near the building in
 * rows of four. Only the timer state in this component is shared, so a new build can start only
 * after the previous one completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitBuilder : MonoBehaviour {

    /// <summary>
    /// Shared limit; UnitCountDisplay shows it as the "/8" suffix.
    /// </summary>
    public static int MAX_UNITS = 8;

    [SerializeField]
    private Building building;

    public float PercentComplete
    {
        get
        {
            // Rises from 0 toward 1 while building; after completion it keeps its last value, at
            // or just above 1, until the next build resets secondsBuilding.
            return secondsBuilding / buildLength;
        }
    }

    public bool IsBuildingUnit
    {
        get
        {
            return isBuildingUnit;
        }
    }

    public InvasionUnit.UnitType BuildingUnitType
    {
        get
        {
            return buildingUnitType;
        }
    }

    int numUnitsBuilt = 0;

    float secondsBuilding = 0;
    bool isBuildingUnit = false;
    InvasionUnit.UnitType buildingUnitType;
    float buildLength;

    public void BuildUnit(InvasionUnit.UnitType unitType)
    {
        Debug.Log("UnitBuilder.BuildUnit(" + unitType + ")");
        // Requests made while a unit is in training are ignored, not queued.
        if (!isBuildingUnit)
        {
            List<InvasionUnit> units = InvasionUnitManager.Instance.GetUnits();
            int numUnits = units.Count;

            // The cap counts units alive in InvasionUnitManager when training starts, not
            // numUnitsBuilt, so losing units frees room.
            if (numUnits < MAX_UNITS)
            {
                isBuildingUnit = true;
                secondsBuilding = 0;
                buildingUnitType = unitType;
                buildLength = GetBuildLength(unitType);

                Sounds.Instance.Play(Sounds.Instance.GS.MaleAdvisor6_Building_JohnGallino, 1.0f);
            }
            else
            {
                // display message to user: too many units
                UnitCountDisplay.Instance.TriedToExceedMax();
                Sounds.Instance.Play(Sounds.Instance.GS.chime_2_beeps, 0.4f);
            }
        }
    }

    public void FixedUpdate()
    {

        if (isBuildingUnit)
        {
            // Within FixedUpdate, Time.deltaTime is the fixed timestep, so timing follows physics
            // steps.
            secondsBuilding += Time.deltaTime;
            if (secondsBuilding >= buildLength)
            {
                CompletedBuildingUnit(buildingUnitType);
            }
        }
    }

    private float GetBuildLength(InvasionUnit.UnitType unitType)
    {
        // 99 seconds is used for any type not listed.
        float buildLength = 99;
        if (unitType == InvasionUnit.UnitType.Melee)
        {
            buildLength = 8;
        }
        else if (unitType == InvasionUnit.UnitType.ShortRange)
        {
            buildLength = 8;
        }
        else if (unitType == InvasionUnit.UnitType.LongRange)
        {
            buildLength = 12;
        }
        return buildLength;
    }

    void CompletedBuildingUnit(InvasionUnit.UnitType unitType)
    {
        isBuildingUnit = false;
        numUnitsBuilt++;

        float posx = transform.position.x;
        float posz = transform.position.z + 0.5f; // 0.5f so it doesn't appear in top corner of barracks after it walks out
        int stage = 0;
        // numUnitsBuilt counts every unit this builder has made. The first unit spawns at x+1, the
        // fourth at x+4, the fifth at x+1 one row back, and so on up to 16; later units get a
        // random offset of 0 to 4 on both axes.
        if (numUnitsBuilt <= 4)
        {
            posx += numUnitsBuilt;
        }
        else if (numUnitsBuilt <= 8)
        {
            posx += numUnitsBuilt - 4;
            stage = 1;
        }
        else if (numUnitsBuilt <= 12)
        {
            posx += numUnitsBuilt - 8;
            stage = 2;
        }
        else if (numUnitsBuilt <= 16)
        {
            posx += numUnitsBuilt - 12;
            stage = 3;
        }
        else
        {
            posx += Random.Range(0f, 4f);
            posz += Random.Range(0f, 4f);
        }

        // Each row is 1.1 units further along z; the random case keeps stage 0, so it gets no
        // extra row offset.
        posz += stage * 1.1f;

        InvasionUnit unit = MapGenerator.Instance.GenerateUnit(unitType, posx, posz);
        unit.Built();
    }
}
