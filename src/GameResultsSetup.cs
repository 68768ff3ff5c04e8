/*
 * Holds the outcome and whole seconds of the last finished match in a static Instance, set by
 * GameController when a game ends and read for the finished panel. Reading it before any
 * assignment yields Lost with 0 seconds.
 */
using UnityEngine;

public class GameResultsSetup
{
    public enum GameResultType
    {
        Won,
        Lost,
        Forfeit,
        Tied
    };

    private GameResultType result;
    private int seconds;

    private static GameResultsSetup instance = null;

    public GameResultsSetup(GameResultType result, int seconds)
    {
        this.result = result;
        this.seconds = seconds;
    }

    public GameResultType Result
    {
        get { return result; }
    }

    public int Seconds
    {
        get { return seconds; }
    }

    public static GameResultsSetup Instance
    {
        get
        {
            if (instance == null)
                instance = new GameResultsSetup(GameResultType.Lost, 0);

            return instance;
        }
        set
        {
            instance = value;
        }
    }

}
