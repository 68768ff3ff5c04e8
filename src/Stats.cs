/*
 * Records the outcome of each finished game in PlayerPrefs and reports it to analytics.
 * RecordStatsFromGamePlay reads the per-level and total counters, updates them for a win or a
 * loss, and sends events built by GetValsForAnalytics. Keys follow the pattern LEVEL_<n>_FAILS,
 * LEVEL_<n>_COMPLETIONS, LEVEL_<n>_STARS and LEVEL_<n>_BEST_TIME, plus TOTAL_WINS and TOTAL_FAILS.
 * The static getters let other code, such as LoadApp's milestone events, read totals without the
 * instance.
 */
using UnityEngine;

public class Stats
{
    private static Stats instance;
    public static Stats Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.Log("create new Stats()");
                instance = new Stats();
            }
            return instance;
        }
    }

    public void RecordStatsFromGamePlay(GamePlaySetup setup, GameResultsSetup results)
    {
        // load current stats
        int numFails = PlayerPrefs.GetInt("LEVEL_" + (setup.LevelNum) + "_FAILS");
        int numComps = PlayerPrefs.GetInt("LEVEL_" + (setup.LevelNum) + "_COMPLETIONS");
        int totalFails = GetTotalFails();
        int totalWins = GetTotalWins();

        if (results.Result == GameResultsSetup.GameResultType.Won)
        {
            numComps++;
            totalWins++;

            // Every win stores 3 stars; no other star value is computed here.
            int stars = 3;
            PlayerPrefs.SetInt("LEVEL_" + (setup.LevelNum) + "_STARS", stars);

            // Compares against setup.BestTime, but the time stored comes from
            // GameResultsSetup.Instance rather than the results argument; a BestTime of 0 or less
            // counts as no time recorded.
            if (GameResultsSetup.Instance.Seconds < setup.BestTime
                || setup.BestTime <= 0)
            {
                PlayerPrefs.SetInt("LEVEL_" + (setup.LevelNum) + "_BEST_TIME", GameResultsSetup.Instance.Seconds);
            }

            // record analytics
            if (numComps == 1)
            {
                // numComps has already been incremented, so 1 here means this is the level's first
                // win.
                AnalyticsManager.Instance.LogEvent("LEVEL_" + DtUtils.PadWithChar(3,"0", setup.LevelNum.ToString()) + "_FIRST_WIN", GetValsForAnalytics(numFails, numComps, totalFails));

                if (setup.LevelNum == 0)
                {
                    AnalyticsManager.Instance.LogProgressionEventComplete("TUTORIAL");
                    AnalyticsManager.Instance.LogDesignEvent("TUTORIAL:FPS:" + Fps.GetFpsAverageForAnalytics());
                    AnalyticsManager.Instance.LogEvent("TUTORIAL_COMPLETED", GetValsForAnalytics(numFails, numComps, totalFails));
                }
            }


            // record analytics and player prefs
            AnalyticsManager.Instance.LogEvent("LEVEL_WIN", GetValsForAnalytics(numFails,numComps,totalFails));
                
            // Written after the events above, so those events carry the incremented completion
            // count.
            PlayerPrefs.SetInt("LEVEL_" + (setup.LevelNum) + "_COMPLETIONS", numComps);
            PlayerPrefs.SetInt("TOTAL_WINS", totalWins);

            AnalyticsManager.Instance.LogProgressionEventComplete("LEVEL_" + DtUtils.PadWithChar(3, "0", setup.LevelNum.ToString()));

        }
        else
        {
            // fails are only counted until the level has been completed
            if (numComps == 0)
            {
                // Example: a second loss on an uncompleted level 3 stores LEVEL_3_FAILS = 2 and
                // adds 1 to TOTAL_FAILS.
                numFails++;
                totalFails++;
                PlayerPrefs.SetInt("LEVEL_" + (setup.LevelNum) + "_FAILS", numFails);
                PlayerPrefs.SetInt("TOTAL_FAILS", totalFails);

                AnalyticsManager.Instance.LogEvent("LEVEL_FAILED", GetValsForAnalytics(numFails, numComps, totalFails));
                AnalyticsManager.Instance.LogDesignEvent("LEVEL_FAILED:LEVEL_" + DtUtils.PadWithChar(3, "0", setup.LevelNum.ToString()));

                // True only for the first loss ever recorded across all levels, because losses
                // after a level is completed are not counted.
                if (totalFails == 1)
                {
                    AnalyticsManager.Instance.LogEvent("FIRST_FAIL", GetValsForAnalytics(numFails, numComps, totalFails));
                    AnalyticsManager.Instance.LogDesignEvent("FIRST_FAIL:LEVEL_" + DtUtils.PadWithChar(3, "0", setup.LevelNum.ToString()));

                    if (setup.LevelNum == 0)
                    {
                        AnalyticsManager.Instance.LogProgressionEventFail("TUTORIAL");
                    }
                }
            }

            // Sent for every loss, including losses on levels already completed, unlike the
            // counters above.
            AnalyticsManager.Instance.LogProgressionEventFail("LEVEL_" + DtUtils.PadWithChar(3, "0", setup.LevelNum.ToString()));
        }

        // Sent after every game, won or lost.
        AnalyticsManager.Instance.LogDesignEvent("GAMEPLAY:FPS:" + Fps.GetFpsAverageForAnalytics());
    }

    private string[] GetValsForAnalytics (int numLevelFails, int numCompletions, int totalFails)
    {

        // Level and map come from GamePlaySetup.Instance, not from the setup passed to
        // RecordStatsFromGamePlay.
        string[] result = {
            "level:" + GamePlaySetup.Instance.LevelNum,
            "map:" + GamePlaySetup.Instance.MapNum,
            "levelFails:" + numLevelFails,
            "levelCompletions:" + numCompletions,
            "totalFails:" + totalFails,
            "fps:" + Fps.GetFpsAverageForAnalytics(),
            "orientation:" + (DtUtils.IsPortraitMode() ? "PORTRAIT" : "LANDSCAPE"),
            "seconds:" + RoundSeconds(GameResultsSetup.Instance.Seconds)
        };
        return result;
    }

    private int RoundSeconds (int seconds)
    {
        // Rounds down to the nearest bucket. For example, 137 seconds gives 120, 45 gives 40, and
        // 400 gives 300; anything under 5, including 0 or negative values, gives 1.
        int result = 1;
        if (seconds >= 300)
        {
            result = 300;
        }
        else if (seconds >= 180)
        {
            result = 180;
        }
        else if (seconds >= 120)
        {
            result = 120;
        }
        else if (seconds >= 60)
        {
            result = 60;
        }
        else if (seconds >= 50)
        {
            result = 50;
        }
        else if (seconds >= 40)
        {
            result = 40;
        }
        else if (seconds >= 30)
        {
            result = 30;
        }
        else if (seconds >= 20)
        {
            result = 20;
        }
        else if (seconds >= 10)
        {
            result = 10;
        }
        else if (seconds >= 5)
        {
            result = 5;
        }

        return result;
    }

    public static int GetTotalFails()
    {
        // Returns 0 until a first fail is stored.
        return PlayerPrefs.GetInt("TOTAL_FAILS");
    }

    public static int GetTotalWins()
    {
        return PlayerPrefs.GetInt("TOTAL_WINS");
    }

    public static int GetBestTime(int levelNum)
    {
        // Returns 0 when no best time exists for the level, which matches the "none recorded" case
        // in RecordStatsFromGamePlay.
        int result = PlayerPrefs.GetInt("LEVEL_" + levelNum + "_BEST_TIME");
        return result;
    }
}
