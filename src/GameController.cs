/*
 * Runs the match lifecycle for the gameplay scene and keeps one live instance, destroying
 * duplicates in Awake. Nothing happens until MapInitialized is called; then FixedUpdate advances
 * the clock, checks for victory or defeat about twice a second, and after the end shows the
 * finished panel and later loads the results scene, each after a delay chosen by the result.
 * GameFinished stores the result, hands it to Stats with the GamePlaySetup, and tells the unit and
 * building managers the game is over.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private GameFinished gameFinishedScreen;
    [SerializeField]
    private Clock gameClock;

    private float secondsPlayed = 0;
    private int localPlayerNum = 1;
    [SerializeField]
    private UnitCountDisplay unitCountDisplay;

    private float gameOverConditionsSecondsSinceChecking = 0;
    private float gameOverConditionsCheckingFreq = 0.5f;

    private bool gameIsFinished = false;
    private float secondsSinceGameFinished = 0;
    private bool showGameFinished;
    private float delayBeforeShowingGameFinished;
    private bool goToGameResults;
    private float delayBeforeGoingToGameResults;
    private bool mapInitialized = false;
    private bool hasSelectedSomething = false;

    private static GameController instance = null;

    public int LocalPlayerNum
    {
        get { return localPlayerNum; }
    }

    void Awake()
    {
        //guarantee that there's only 1 instance of GameController alive
        //otherwise kill this object
        if (instance != null && instance != this)
            Destroy(this.gameObject);
        else
            instance = this;
    }

    public void Start()
    {
        AnalyticsManager.Instance.LogEvent ("LOADED_GAMEPLAY", null);
    }

    public static GameController Instance
    {
        get { return instance; }
    }

    void FixedUpdate()
    {
        if (!mapInitialized)
            return;

        if (!gameIsFinished)
        {
            // Play time starts only once the player has selected something, though game-over
            // checks run before that.
            if(hasSelectedSomething)
            {
                secondsPlayed += Time.deltaTime;
                gameClock.UpdateTime(secondsPlayed);
            }  
            
            CheckForGameOverConditions();
        }

        UpdateGameFinishedStuff();
    }

    private void CheckForGameOverConditions()
    {
        gameOverConditionsSecondsSinceChecking += Time.deltaTime;

        if(gameOverConditionsSecondsSinceChecking > gameOverConditionsCheckingFreq)
        {
            gameOverConditionsSecondsSinceChecking = 0;

            // Victory is tested first, so if both outcomes hold in one check the game counts as
            // won.
            if(BuildingManager.Instance.GetBuildingCount(Building.BuildingType.Main, 2) <= 0 )
            {
                Debug.Log("GAMEOVER - VICTORY!");
                GameFinished(GameResultsSetup.GameResultType.Won);
            }
            else
            {
                int countUnits = InvasionUnitManager.Instance.GetUnits().Count;

                // Defeat needs an empty unit list and no player 1 Barracks, so losing every unit
                // is not enough while a barracks stands.
                if (countUnits <= 0 && BuildingManager.Instance.GetBuildingCount(Building.BuildingType.Barracks, 1) <= 0)
                {
                    Debug.Log("GAMEOVER - DEFEAT!");
                    GameFinished(GameResultsSetup.GameResultType.Lost);
                }
                unitCountDisplay.UpdateCount(countUnits);
            }
        }
    }

    private void UpdateGameFinishedStuff()
    {
        if (gameIsFinished)
            secondsSinceGameFinished += Time.deltaTime;

        // Each flag fires once, when the time since the finish reaches its delay; for a win the
        // panel shows after 0.5 s and the results scene loads after 3 s.
        if(showGameFinished && secondsSinceGameFinished >= delayBeforeShowingGameFinished)
        {
            showGameFinished = false;
            gameFinishedScreen.Show(GameResultsSetup.Instance.Result);
        }

        if(goToGameResults && secondsSinceGameFinished >= delayBeforeGoingToGameResults)
        {
            goToGameResults = false;
            GoToGameResults();
        }
    }

    public void ForfeitGame()
    {
        GameFinished(GameResultsSetup.GameResultType.Forfeit);
    }

    private void GameFinished(GameResultsSetup.GameResultType result)
    {
        // A result with no branch here, such as Tied, keeps the delays of any earlier call, 0 on
        // the first.
        if(result == GameResultsSetup.GameResultType.Won)
        {
            Sounds.Instance.Play(Sounds.Instance.GS.trumpet_chime_3, 0.10f);
            Sounds.Instance.Play(Sounds.Instance.GS.MaleAdvisor6_MissionComplete_JohnGallino, 1.5f);
            delayBeforeShowingGameFinished = 0.5f;
            delayBeforeGoingToGameResults = 3f;
        }
        else if(result == GameResultsSetup.GameResultType.Lost)
        {
            delayBeforeShowingGameFinished = 0f;
            delayBeforeGoingToGameResults = 1.5f;
        }
        else if(result == GameResultsSetup.GameResultType.Forfeit)
        {
            delayBeforeShowingGameFinished = 0f;
            delayBeforeGoingToGameResults = 2f;    
        }


        gameIsFinished = true;
        showGameFinished = true;
        goToGameResults = true;

        // Must be set before Stats records it and before UpdateGameFinishedStuff reads its Result;
        // seconds are floored, so 95.7 becomes 95.
        GameResultsSetup.Instance = new GameResultsSetup(result, Mathf.FloorToInt(secondsPlayed) );

        Stats.Instance.RecordStatsFromGamePlay(GamePlaySetup.Instance, GameResultsSetup.Instance);

        InvasionUnitManager.Instance.GameOver();
        BuildingManager.Instance.GameOver();
    }

    public void MapInitialized()
    {
       this.mapInitialized = true;
    }

    public void SelectedSomething()
    {
        hasSelectedSomething = true;
    }

    private void GoToGameResults()
    {
        // Stored in a static field, which keeps its value across the scene load below.
        MainUiManager.currentScreen = MainUiScreen.GameResults;
        Application.LoadLevel("MainUI");
    }

}
