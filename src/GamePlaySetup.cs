/*
 * Holds the level, map and best time for the current match in a static Instance, which as a plain
 * class field survives scene loads. Reading Instance before any assignment creates a default with
 * all three values 0. GameController hands it to Stats when a game ends.
 */
using UnityEngine;

public class GamePlaySetup
{
    private int levelNum;
    private int mapNum;
    private int bestTime;

    private static GamePlaySetup instance = null;

    public GamePlaySetup(int levelNum, int mapNum, int bestTime)
    {
        this.levelNum = levelNum;
        this.mapNum = mapNum;
        this.bestTime = bestTime;
    }

    public int LevelNum
    {
        get { return levelNum; }
    }

    public int MapNum
    {
        get { return mapNum; }
    }

    public int BestTime
    {
        get { return bestTime; }
    }

    public static GamePlaySetup Instance
    {
        get
        {
            if (instance == null)
                instance = new GamePlaySetup(0, 0, 0);

            return instance;
        }
        set
        {
            instance = value;
        }
    }

}
