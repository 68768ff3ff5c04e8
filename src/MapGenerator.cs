/*
 * Builds the level from the selected Map's layout string. Each character picks a ground block, a
 * building or a unit prefab, and cells are placed with x rising per column and z falling per row.
 * Start lays down blocks and buildings first, then initializes the Apex path grid, and only when
 * that completes spawns the units and tells GameController the map is ready. UpdateGrid and
 * GenerateUnit handle later changes: rebuilding part of the grid and spawning a unit at a given
 * position.
 */
using UnityEngine;
using System;

using Apex.WorldGeometry;

public class MapGenerator : MonoBehaviour 
{	
	[SerializeField]
	private GridComponent apexPathGrid;

	[SerializeField] 
	private GameObject mapBlockPrefab_Empty;

	[SerializeField] 
	private GameObject mapBlockPrefab_EmptyWithCollider;

	[SerializeField]
	private GameObject mapBlockPrefab_Grass;

	[SerializeField] 
	private GameObject mapBlockPrefab_Tree;

	[SerializeField] 
	private GameObject mapBlockPrefab_Bridge;

	[SerializeField] 
	private GameObject mapBlockPrefab_RockyGround;

	[SerializeField] 
	private GameObject mapBlockPrefab_Sand;

	[SerializeField] 
	private GameObject mapBlockPrefab_RockWall;

	[SerializeField] 
	private GameObject mapBlockPrefab_RockWallTall;

	[SerializeField] 
	private GameObject mapBlockPrefab_RockWallTallWithTree;

	[SerializeField] 
	private GameObject buildingPrefab_Tower;

	[SerializeField] 
	private GameObject buildingPrefab_Main;

	[SerializeField] 
	private GameObject buildingPrefab_Wall;

	[SerializeField] 
	private GameObject buildingPrefab_Barracks;

	[SerializeField]
	private GameObject unitPrefab_Melee;

	[SerializeField]
	private GameObject unitPrefab_ShortRange;

	[SerializeField]
	private GameObject unitPrefab_LongRange;
	
	private static MapGenerator instance;

	private Map currentMap;

	/// <summary>
	/// True when the player data grants extra units and the map number is above 1. Each unit cell
	/// then spawns two units.
	/// </summary>
	private bool extraUnits;

	public static MapGenerator Instance
	{
		get { return instance; }
	}


	// Use this for initialization
	private void Start () 
	{
		instance = this;

		currentMap = MapsManager.Instance.Maps[GamePlaySetup.Instance.MapNum];

		Debug.Log("MapGenerator.cs Generate Map: "+currentMap.Name);

		extraUnits = (PlayerJSON.Instance.extraUnits > 0 && GamePlaySetup.Instance.MapNum > 1);

		GenerateMap(currentMap);

		// Unit spawning waits for this callback, so units are created only after the grid exists.
		apexPathGrid.Initialize(500, CompletedGridInitialization);
	}

	private void CompletedGridInitialization(GridComponent obj)
	{
		GenerateUnits(currentMap);
		GameController.Instance.MapInitialized();
	}

	private void GenerateUnits(Map map)
	{
		string mapLayout = map.Layout;
		
		// Rows come from integer division, so a trailing partial row is ignored: a 95-character
		// layout with width 30 gives 3 rows.
		int mapHeight = mapLayout.Length / map.Width;

		for (int r = 0; r < mapHeight; r++) 
		{
			for (int c = 0; c < map.Width; c++) 
			{
				Vector3 pos = new Vector3(map.StartPosX + c * map.BlockWidth, mapBlockPrefab_Grass.transform.position.y, map.StartPosZ - r * map.BlockHeight);
				char curType = mapLayout[r * map.Width + c];

				// populate units 
				GameObject unitPrefab = GetUnitPrefab(curType);
				if(unitPrefab != null)
				{
					// The two spawns sit 2 units left of the cell and at the cell itself, because
					// the +2 offset is applied to the already shifted position. Example: a cell at
					// x 3.5 gives units at x 1.5 and 3.5.
					if(extraUnits) 
					{
						pos = new Vector3(pos.x-2f, pos.y, pos.z);

						GameObject unit = GameObject.Instantiate (unitPrefab, pos, Quaternion.identity);
						unit.transform.SetParent(gameObject.transform);

						pos = new Vector3(pos.x+2f, pos.y, pos.z);

						GameObject unit2 = GameObject.Instantiate (unitPrefab, pos, Quaternion.identity);
						unit2.transform.SetParent(gameObject.transform);
					}
					else
					{
						GameObject unit = GameObject.Instantiate (unitPrefab, pos, Quaternion.identity);
						unit.transform.SetParent(gameObject.transform);
					}

				}
			}
		}
	}

	private void GenerateMap(Map map)
	{
		string mapLayout = map.Layout;

		int mapHeight = mapLayout.Length / map.Width;
		
		for (int r = 0; r < mapHeight; r++) 
		{
			for (int c = 0; c < map.Width; c++) 
			{
				Vector3 pos = new Vector3(map.StartPosX + c * map.BlockWidth, mapBlockPrefab_Grass.transform.position.y, map.StartPosZ - r * map.BlockHeight);
				char curType = GetType(mapLayout, r, map.Width, c);

				// populate blocks
				GameObject blockPrefab = GetMapBlockPrefab(curType);
				// Every character except '.' gets a block, so building and unit cells such as 'T'
				// or 'm' still receive grass beneath them.
				if(blockPrefab != null)
				{
					// Empty cells ('0') use the variant with a collider instead of the plain empty
					// prefab.
					if(curType == '0')
					{
						blockPrefab = mapBlockPrefab_EmptyWithCollider;
					}

					GameObject block = GameObject.Instantiate (blockPrefab, pos, Quaternion.identity);
					block.transform.SetParent(gameObject.transform);
				}


				// populate buildings
				GameObject buildingPrefab = GetBuildingPrefab(curType);
				if(buildingPrefab != null)
				{
					GameObject building = GameObject.Instantiate (buildingPrefab, pos, Quaternion.identity);
					building.transform.SetParent(gameObject.transform);

					Building b = building.GetComponent<Building>();

					// Barracks are always given player 1. Other buildings keep their prefab's
					// player number.
					if(b.Type == Building.BuildingType.Barracks)
					{
						b.PlayerNum = 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false only when every neighbour is empty ('0') or lies past the left, top or bottom
	/// edge. Otherwise a collider is wanted.
	/// </summary>
	private bool ColliderIsNeeded(string mapLayout, int row, int width, int column)
	{
		bool hasCollider = true;

		bool leftAreaIsNotEmpty = false;
		if(column > 0)
		{
			if(GetTypeToLeft(mapLayout, row, width, column) == '0')
			{
				leftAreaIsNotEmpty = true;
			}
		}
		else
		{
			leftAreaIsNotEmpty = true;
		}

		
		bool rightAreaIsNotEmpty = false;
		if(column < width)
		{
			if(GetTypeToRight(mapLayout, row, width, column) == '0')
			{
				rightAreaIsNotEmpty = true;
			}
		}
		else
		{
			rightAreaIsNotEmpty = true;
		}

		bool aboveAreaIsNotEmpty = false;
		if(row > 0)
		{
			if(GetTypeAbove(mapLayout, row, width, column) == '0')
			{
				aboveAreaIsNotEmpty = true;
			}
		}
		else
		{
			aboveAreaIsNotEmpty = true;
		}

		bool belowAreaIsNotEmpty = false;
		if(row+1 < (mapLayout.Length / width))
		{
			if(GetTypeBelow(mapLayout, row, width, column) == '0')
			{
				belowAreaIsNotEmpty = true;
			}
		}
		else
		{
			belowAreaIsNotEmpty = true;
		}

		if(leftAreaIsNotEmpty && rightAreaIsNotEmpty && aboveAreaIsNotEmpty && belowAreaIsNotEmpty)
		{
			hasCollider = false;
		}

		return hasCollider;
	}

	private void GenerateBlockThing(GameObject prefab, Vector3 position)
	{
		GameObject block = GameObject.Instantiate (prefab, position, Quaternion.identity);
		block.transform.SetParent(gameObject.transform);
	}

	private char GetType(string mapLayout, int row, int width, int column)
	{
		int pos = row * width + column;
		
		return mapLayout[pos];
	}

	/// <summary>
	/// Returns 'x' at column 0. The other neighbour readers do the same when the neighbour falls
	/// outside the layout.
	/// </summary>
	private char GetTypeToLeft(string mapLayout, int row, int width, int column)
	{
		char type = 'x';
		
		int pos = row * width + column;
		
		if(column > 0)
		{
			pos--;

			type = mapLayout[pos];
		}

		return type;
	}

	private char GetTypeToRight(string mapLayout, int row, int width, int column)
	{
		char type = 'x';
		
		int pos = row * width + column;
		
		if(column < width)
		{
			pos++;

			if(pos < mapLayout.Length) 
			{
				type = mapLayout[pos];
			}
		}
		
		return type;
	}

	private char GetTypeAbove(string mapLayout, int row, int width, int column)
	{
		char type = 'x';
		
		int pos = (row-1) * width + column;
		
		if(row > 0)
		{
			type = mapLayout[pos];
		}
		
		return type;
	}

	private char GetTypeBelow(string mapLayout, int row, int width, int column)
	{
		char type = 'x';
		
		int pos = (row+1) * width + column;
		
		if((row < (mapLayout.Length / width)) && pos < mapLayout.Length)
		{
			type = mapLayout[pos];
		}
		
		return type;
	}
	
	/// <summary>
	/// Digits 0 to 7 choose specific ground prefabs, and '.' marks a cell where nothing is placed.
	/// Any other character gets grass, including building and unit letters.
	/// </summary>
	private GameObject GetMapBlockPrefab(char type)
	{
		GameObject blockPrefab = null;
		
		if(type == '0') 
		{
			blockPrefab = mapBlockPrefab_Empty;
		}
		else if(type == '1')
		{
			blockPrefab = mapBlockPrefab_Tree;
		}
		else if(type == '2')
		{
			blockPrefab = mapBlockPrefab_Bridge;
		}
		else if(type == '3')
		{
			blockPrefab = mapBlockPrefab_RockyGround;
		}
		else if(type == '4')
		{
			blockPrefab = mapBlockPrefab_Sand;
		}
		else if(type == '5')
		{
			blockPrefab = mapBlockPrefab_RockWall;
		}
		else if(type == '6')
		{
			blockPrefab = mapBlockPrefab_RockWallTall;
		}
		else if(type == '7')
		{
			blockPrefab = mapBlockPrefab_RockWallTallWithTree;
		}
		else if(type == '.')
		{
			// Visual Map Side

			blockPrefab = null;
		}
		else
		{
			// grass is used for all other types
			
			blockPrefab = mapBlockPrefab_Grass;		
		}
		
		return blockPrefab;
	}

	/// <summary>
	/// 'B' yields barracks only when the player data enables barracks on later levels and the level
	/// number is at least 3; otherwise it places no building. 'T', 'M' and 'W' always give tower,
	/// main and wall.
	/// </summary>
	private GameObject GetBuildingPrefab(char type)
	{
		GameObject prefab = null;

		if(PlayerJSON.Instance.barracksOnLaterLevels == 1 
			&& GamePlaySetup.Instance.LevelNum >= 3
			&& type == 'B')
		{
			prefab = buildingPrefab_Barracks;
		}

		if(type == 'T')
		{
			prefab = buildingPrefab_Tower;
		}
		else if(type == 'M')
		{
			prefab = buildingPrefab_Main;
		}
		else if(type == 'W')
		{
			prefab = buildingPrefab_Wall;
		}

		return prefab;
	}

	private GameObject GetUnitPrefab(char type)
	{
		GameObject prefab = null;

		// With barracks enabled from level 3 on, the layout places no units at all. Otherwise 'm',
		// 's' and 'l' give melee, short-range and long-range units.
		if(PlayerJSON.Instance.barracksOnLaterLevels == 1 && GamePlaySetup.Instance.LevelNum >= 3) 
		{

		}
		else if(type == 'm')
		{
			prefab = unitPrefab_Melee;
		}
		else if(type == 's')
		{
			prefab = unitPrefab_ShortRange;
		}
		else if(type == 'l')
		{
			prefab = unitPrefab_LongRange;
		}

		return prefab;
	}


	/// <summary>
	/// Shared by all generators. While one grid update runs, further UpdateGrid calls are dropped
	/// rather than queued until UpdatingGridCompleted clears the flag.
	/// </summary>
	private static bool isUpdatingGrid = false;
	public static void UpdateGrid(Bounds bounds)
	{
        if(!isUpdatingGrid)
        {
            isUpdatingGrid = true;
            Debug.Log("UPDATE THE GRID!");
            GridManager.instance.Update(bounds, 40, UpdatingGridCompleted);
        }
	}

    private static void UpdatingGridCompleted()
    {
        isUpdatingGrid = false;
    }

	/// <summary>
	/// Spawns one unit of the given type at the grass prefab's ground height, parents it under the
	/// generator and returns its InvasionUnit component.
	/// </summary>
	public InvasionUnit GenerateUnit(InvasionUnit.UnitType unitType, float posX, float posZ)
	{
		GameObject prefab = null;

		if(unitType == InvasionUnit.UnitType.Melee)
		{
			prefab = unitPrefab_Melee;
		}
		else if(unitType == InvasionUnit.UnitType.ShortRange)
		{
			prefab = unitPrefab_ShortRange;
		}
		else if(unitType == InvasionUnit.UnitType.LongRange)
		{
			prefab = unitPrefab_LongRange;
		}

		Vector3 pos = new Vector3(posX, mapBlockPrefab_Grass.transform.position.y, posZ);

		GameObject unit = GameObject.Instantiate (prefab, pos, Quaternion.identity);
		unit.transform.SetParent(gameObject.transform);

		InvasionUnit invUnit = unit.GetComponent<InvasionUnit>();

		return invUnit;
	}

}
