/*
 * Holds a map name and its layout string, read row by row with Width characters per row. Cell (row
 * r, column c) sits at x = -14.5 + c and z = 22 - r, so columns 0 to 29 span x -14.5 to 14.5.
 */
using UnityEngine;

public class Map 
{
	private string name;
	private string layout;
	private int width = 30;
	private float blockWidth = 1.0f;
	private float blockHeight = 1.0f;
	private float startPosX = -14.5f;
	private float startPosZ = 22.0f;

	public Map(string name, string layout) 
	{
		this.name = name;
		this.layout = layout;
	}

	public int Width
	{
		get { return width; }
	}

	public float BlockWidth
	{
		get { return blockWidth; }
	}

	public float BlockHeight
	{
		get { return blockHeight; }
	}

	public float StartPosX
	{
		get { return startPosX; }
	}

	public float StartPosZ
	{
		get  { return startPosZ; }
	}

	public string Name
	{
		get { return name; }
	}

	public string Layout
	{
		get { return layout; }
	}
}
