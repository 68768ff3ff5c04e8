/*
 * Runs once at startup. It caps the frame rate, reads the stored session count, starts analytics,
 * logs session milestones and increments the count. A first session stores the split-test values
 * and goes straight to level 0; any later session saves the new count and loads the MainUI scene.
 */
using UnityEngine;

public class LoadApp : MonoBehaviour
{

    void Start()
    {
        Application.targetFrameRate = 60;

        // Read before RecordInfo increments it, so every check below uses the count from before
        // this launch; a new player's count is 1.
        int sessions = PlayerJSON.Instance.sessions;
        AnalyticsManager.Instance.Initialize();
        RecordInfo(sessions);

        if (sessions == 1)
        {
            Debug.Log("SetupSplitTests()");
            // SetupSplitTests saves PlayerJSON, which also stores the session increment made by
            // RecordInfo.
            SetupSplitTests();
            GoToFirstLevel();
        }
        else
        {
            // save the updated session count
            PlayerJSON.Instance.SaveToPlayerPrefs();
            Application.LoadLevel("MainUI");
        }
    }

    void SetupSplitTests()
    {
        int extraUnits = 1;
        PlayerJSON.Instance.extraUnits = extraUnits;

        int barracksOnLaterLevels = 1;
        PlayerJSON.Instance.barracksOnLaterLevels = barracksOnLaterLevels;

        PlayerJSON.Instance.SaveToPlayerPrefs();
    }

    void GoToFirstLevel ()
    {
        MainUiManager.currentBackButtonDest = MainUiBackButtonDest.PrevTab;
        PlayLevelButton.GoToLevel(0, 0);
    }

    void RecordInfo(int sessions)
    {
        LogSessionMilestones(sessions);
        PlayerJSON.Instance.sessions++;
    }

    void LogSessionMilestones(int sessions)
    {
        if (sessions == 1)
        {
            AnalyticsManager.Instance.LogEvent("FAL", null);
            AnalyticsManager.Instance.LogEvent("FAL_" + BUILD_VERSION, null);
        }


        // Milestones use the pre-increment count, so the fifth launch logs SESSION_5 with the
        // stored win and fail totals.
        if (sessions == 5 || sessions == 10 || sessions == 20 || sessions == 40 || sessions == 80)
        {
            AnalyticsManager.Instance.LogEvent("SESSION_" + sessions, new string[] { "TOTAL_WINS:" + Stats.GetTotalWins(),
                "TOTAL_FAILS:" + Stats.GetTotalFails()});
        }
    }

    /// <summary>
    /// Appended to the first-launch event name, giving FAL_1001801.
    /// </summary>
    public static int BUILD_VERSION = 1001801;

}
