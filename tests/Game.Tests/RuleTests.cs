/*
 * Checks game rules end to end through the GameTest harness. Each test sets up prefs or a mission,
 * drives input with scripted Run commands, then asserts on the returned log text, the PlayerPrefs
 * counters and the Shown lines describing the scene. Record feeds a mission result straight into
 * Stats, so counter and analytics rules can be checked without playing. Many tests chain several
 * steps in one method, and each assert reads the state left by the steps before it, so their order
 * matters.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Result = GameResultsSetup.GameResultType;

/// <summary>The rules and error paths the jobs rest on, related cases grouped.</summary>
public class RuleTests : GameTest
{
    // A mission's end as GameController hands it to Stats.
    private string Record(int level, int bestTime, Result result, int seconds)
    {
        // The same level value fills both of the first two GamePlaySetup arguments, which is why
        // the events below report level=0 and map=0. bestTime is the previous best that Stats
        // compares the new time against.
        GamePlaySetup.Instance = new GamePlaySetup(level, level, bestTime);
        GameResultsSetup.Instance = new GameResultsSetup(result, seconds);
        return Capture(() => Stats.Instance.RecordStatsFromGamePlay(GamePlaySetup.Instance, GameResultsSetup.Instance));
    }

    [Fact]
    public void Stats_WinsCounted_FirstWinAndTutorialEvents_BestTimeOnlyFirstOrFaster_FailsOnlyBeforeFirstCompletion()
    {
        // A tutorial (level 0) loss with no completions counts one level fail and one total fail.
        // Because no fail was recorded before, it also fires FIRST_FAIL and a TUTORIAL fail
        // progression.
        string log = Record(0, 0, Result.Lost, 20);
        Assert.Equal((1, 1), (Pref("LEVEL_0_FAILS"), Pref("TOTAL_FAILS")));
        Assert.Contains("Flurry event FIRST_FAIL {", log);
        Assert.Contains("GameAnalytics progression Fail TUTORIAL", log);
        // A forfeit counts as a fail just as a loss does. FIRST_FAIL does not fire again because
        // TOTAL_FAILS is already 1.
        log = Record(1, 0, Result.Forfeit, 20);
        Assert.Equal((1, 2), (Pref("LEVEL_1_FAILS"), Pref("TOTAL_FAILS")));
        Assert.DoesNotContain("FIRST_FAIL", log);

        // The first level 0 win stores 100 as the best time and gives 3 stars, since 100 is within
        // the 120 tier. The event payload carries the counters left by the two earlier Records:
        // levelFails=1 and totalFails=2.
        log = Record(0, 0, Result.Won, 100);
        Assert.Equal((1, 1, 100, 3), (Pref("LEVEL_0_COMPLETIONS"), Pref("TOTAL_WINS"), Pref("LEVEL_0_BEST_TIME"), Pref("LEVEL_0_STARS")));
        Assert.Contains("Flurry event LEVEL_000_FIRST_WIN {level=0, map=0, levelFails=1, levelCompletions=1, totalFails=2, fps=60, orientation=PORTRAIT, seconds=60}", log);
        Assert.Contains("Flurry event TUTORIAL_COMPLETED {", log);
        Assert.Contains("GameAnalytics progression Complete TUTORIAL", log);

        // A slower second win (120 against a best of 100) keeps the best at 100 and logs LEVEL_WIN
        // instead of FIRST_WIN.
        log = Record(0, 100, Result.Won, 120);
        Assert.Equal((2, 2, 100), (Pref("LEVEL_0_COMPLETIONS"), Pref("TOTAL_WINS"), Pref("LEVEL_0_BEST_TIME")));
        Assert.DoesNotContain("FIRST_WIN", log);
        Assert.Contains("Flurry event LEVEL_WIN {", log);
        Record(0, 100, Result.Won, 90);
        Assert.Equal(90, Pref("LEVEL_0_BEST_TIME"));

        // A loss after the level is completed leaves LEVEL_0_FAILS at 1 and TOTAL_FAILS at 2. No
        // LEVEL_FAILED Flurry event fires, but the GameAnalytics fail is still logged, now under
        // LEVEL_000 instead of TUTORIAL.
        log = Record(0, 90, Result.Lost, 10);
        Assert.Equal((1, 2), (Pref("LEVEL_0_FAILS"), Pref("TOTAL_FAILS")));
        Assert.DoesNotContain("LEVEL_FAILED", log);
        Assert.Contains("GameAnalytics progression Fail LEVEL_000", log);

        // Level 1 is named with three-digit padding, LEVEL_001, and a win there produces no
        // tutorial events.
        log = Record(1, 0, Result.Won, 50);
        Assert.Contains("Flurry event LEVEL_001_FIRST_WIN {", log);
        Assert.DoesNotContain("TUTORIAL", log);
    }

    [Fact]
    public void Analytics_KeyValues_NoColonSkipped_AfterSecondColonDropped_DuplicateKeyDropsOnlyFlurry()
    {
        // "a:1" becomes a=1 and "no colon" is skipped. For "time:1:30" only the text between the
        // first and second colon is kept, giving time=1. The GameAnalytics design event fires
        // regardless.
        string log = Capture(() => AnalyticsManager.Instance.LogEvent("E", new[] { "a:1", "no colon", "time:1:30" }));
        Assert.Contains("Flurry event E {a=1, time=1}", log);
        Assert.Contains("GameAnalytics design E", log);

        // A repeated key makes the Flurry call fail with a logged error, while the GameAnalytics
        // event is still sent.
        log = Capture(() => AnalyticsManager.Instance.LogEvent("D", new[] { "a:1", "a:2" }));
        Assert.DoesNotContain("Flurry event D", log);
        Assert.Contains("AnalyticsManager.LogEvent() Flurry ERROR", log);
        Assert.Contains("GameAnalytics design D", log);
    }

    [Fact]
    public void Input_TapMovesUnder35PixelsAndUnderHalfASecond()
    {
        PlayMission(4);
        Run("press Start", "press Start", "tap -6.5 -15", "wait 1.6");
        // A move is rejected once |dx|+|dy| reaches 35 pixels. So 18,-17 (sum 35) is rejected and
        // 17,-17 (sum 34) moves, even though both are under 35 in straight-line length (24.8 and
        // 24.0).
        Assert.DoesNotContain("Movement()", Run("drag 40 0 0"));
        Assert.DoesNotContain("Movement()", Run("drag 18 -17 0"));
        // A 0.5 second press is rejected while 0.45 seconds is accepted, so the tap must last
        // under half a second.
        Assert.DoesNotContain("Movement()", Run("drag 0 0 0.5"));
        Assert.Empty(Shown("marker"));
        Assert.Contains("Movement()", Run("drag 17 -17 0"));
        Assert.Single(Shown("marker"));
        Assert.Contains("Movement()", Run("drag 0 0 0.45"));
    }

    [Fact]
    public void StarsForLevel_OneStarPerTierMet_9999_180_120()
    {
        // The tiers are inclusive: a best of 120 gives 3 stars, 121 to 180 gives 2, 181 to 9999
        // gives 1, and 10000 gives 0. Mission N shows level N-1.
        int[] best = { 120, 121, 180, 181, 9999, 10000 };
        var prefs = new List<(string, object)> { Player() };
        for (int level = 0; level < best.Length; level++)
        {
            prefs.Add(("LEVEL_" + level + "_COMPLETIONS", 1));
            prefs.Add(("LEVEL_" + level + "_BEST_TIME", best[level]));
        }
        Launch(prefs.ToArray());
        Run("press Play");
        Assert.Equal(new[] { "stars Mission 1: 3", "stars Mission 2: 2", "stars Mission 3: 2", "stars Mission 4: 1", "stars Mission 5: 1", "stars Mission 6: 0" },
            Shown("stars"));
    }

    [Fact]
    public void PlayerPrefToggle_CyclesZeroToNumOptions_OutOfRangeRestartsAtZero()
    {
        // The stored value 5 is out of range, so the first press restarts at 0. The next press
        // gives 1, and the press after that wraps back to 0.
        Launch(Player(), ("EXTRA_UNITS", 5));
        Run("press Settings");
        Assert.Equal(new[] { "text PrefToggleText: EXTRA_UNITS = 5" }, Shown("text PrefToggleText"));
        foreach (int expected in new[] { 0, 1, 0 })
        {
            Run("press PrefToggle");
            Assert.Equal(new[] { "text PrefToggleText: EXTRA_UNITS = " + expected }, Shown("text PrefToggleText"));
            Assert.Equal(expected, Pref("EXTRA_UNITS"));
        }
    }

    [Fact]
    public void PlayerJson_FirstLoadTakesTheOldKeys_SavedJsonWinsOverThem()
    {
        // With no saved JSON, the old SESSIONS and EXTRA_UNITS keys seed the player. The saved
        // JSON then shows one more session (5), and barracksOnLaterLevels defaults to 0.
        Assert.Contains("Loaded PlayerJSON: Sessions = 4", Launch(("SESSIONS", 4), ("EXTRA_UNITS", 1)));
        Assert.Equal(new[] { "scene MainUI" }, Shown("scene"));
        Assert.Equal("{\"sessions\":5,\"extraUnits\":1,\"barracksOnLaterLevels\":0}", PlayerPrefs.GetString("PLAYER_JSON"));

        // Once a saved record of 3 sessions exists, the old keys are ignored: SESSIONS 9 has no
        // effect and extraUnits stays 0. The save then counts 4 sessions.
        Assert.Contains("Loaded PlayerJSON: Sessions = 3", Launch(Player(3), ("SESSIONS", 9), ("EXTRA_UNITS", 1)));
        Assert.Equal("{\"sessions\":4,\"extraUnits\":0,\"barracksOnLaterLevels\":0}", PlayerPrefs.GetString("PLAYER_JSON"));
    }

    [Fact]
    public void MapGenerator_BarracksInsteadOfUnitsFromLevel3_ExtraUnitsTwiceAboveMap1()
    {
        // On mission 4 the barracks option places a barracks in place of the starting units.
        // Without the option the mission starts with 7 units and no barracks.
        PlayMission(4, barracks: 1);
        Assert.Equal(new[] { "building Barracks player 1 at (-7.5, -20.0) health 1.00" }, Shown("building Barracks"));
        Assert.Empty(Shown("unit"));
        PlayMission(4);
        Assert.Empty(Shown("building Barracks"));
        Assert.Equal(7, Shown("unit").Length);

        // Mission 3 ignores the barracks option and has 12 units with extra units on. The two
        // Melee positions checked below are among them.
        PlayMission(3, extraUnits: 1, barracks: 1);
        string[] units = Shown("unit");
        Assert.Equal(12, units.Length);
        Assert.Contains("unit Melee at (-6.5, -17.0) health 1.00 alive", units);
        Assert.Contains("unit Melee at (-4.5, -17.0) health 1.00 alive", units);
        PlayMission(2, extraUnits: 1);
        Assert.Equal(6, Shown("unit").Length);
    }

    [Fact]
    public void GameOver_WinCheckedBeforeLoss_LossNeedsNoUnitsAndNoBarracks_ForfeitFromPause()
    {
        Run("wait 1");
        Capture(() =>
        {
            // This removes every unit and every Main building of any player, so the win and the
            // loss conditions hold at once. Only VICTORY is reported, which shows the win is
            // checked first.
            foreach (InvasionUnit u in InvasionUnitManager.Instance.GetUnits().ToList()) InvasionUnitManager.Instance.RemoveUnit(u);
            foreach (Building b in BuildingManager.Instance.GetBuildings().Where(b => b.Type == Building.BuildingType.Main).ToList())
                BuildingManager.Instance.RemoveBuilding(b);
        });
        string log = Run("wait 1");
        Assert.Contains("GAMEOVER - VICTORY!", log);
        Assert.DoesNotContain("DEFEAT", log);

        Launch();
        Run("wait 1");
        // Emptying the unit list directly is enough for a defeat, and the defeat is counted as a
        // level 0 fail.
        Capture(() => InvasionUnitManager.Instance.GetUnits().Clear());
        Assert.Contains("GAMEOVER - DEFEAT!", Run("wait 1"));
        Assert.Equal(new[] { "text LoseText: DEFEAT" }, Shown("text LoseText"));
        Assert.Equal(1, Pref("LEVEL_0_FAILS"));

        // With a barracks standing, having no units does not end the game within 2 seconds.
        PlayMission(4, barracks: 1);
        Assert.DoesNotContain("GAMEOVER", Run("wait 2"));

        Launch();
        Run("press Pause");
        Assert.Equal(new[] { "text PauseTitle: PAUSED" }, Shown("text PauseTitle"));
        // A forfeit from the pause menu shows DEFEAT and counts a total fail. The result text
        // appears 2 seconds later.
        Run("press Forfeit", "wait 0.1");
        Assert.Equal(new[] { "text LoseText: DEFEAT" }, Shown("text LoseText"));
        Assert.Equal(1, Pref("TOTAL_FAILS"));
        Run("wait 2");
        Assert.Equal(new[] { "text ResultText: MISSION 1 FAILED" }, Shown("text ResultText"));
    }

    [Fact]
    public void Targets_UnitTakesTheNearestBuildingInRange_DestroyedBuildingFiresNoMore()
    {
        PlayMission(2);
        InvasionUnit unit = InvasionUnitManager.Instance.GetUnits().First(u => u.transform.position.x == -3.5f && u.transform.position.z == -20);
        List<Building> enemy = BuildingManager.Instance.GetBuildings().Where(b => b.PlayerNum != unit.PlayerNum).ToList();
        Vector3[] offsets = { new Vector3(5, 0, 0), new Vector3(-3, 0, 0), new Vector3(0, 0, 4) };
        // Enemy buildings are placed 5, 3 and 4 units from the unit, and any others 30 units away.
        // The one 3 away (enemy[1]) is the nearest and must become the target.
        for (int i = 0; i < enemy.Count; i++)
            enemy[i].transform.position = unit.transform.position + (i < offsets.Length ? offsets[i] : new Vector3(0, 0, 30));
        Run("press Start", "press Start", "tap -3.5 -20", "wait 0.1");
        Assert.Same(enemy[1].gameObject, unit.GetComponent<Shooter>().ShootTarget);

        Launch();
        Run("wait 0.1");
        Building tower = BuildingManager.Instance.GetBuildings().First(b => b.Type == Building.BuildingType.Tower);
        // The tower is damaged first and a unit is placed 5 units from it. After 2 seconds the
        // tower is gone and every unit is still at full health.
        Capture(() => tower.Attacked(75));
        InvasionUnitManager.Instance.GetUnits()[0].transform.position = tower.transform.position + new Vector3(0, 0, -5);
        Run("wait 2");
        Assert.Empty(Shown("building Tower"));
        Assert.All(Shown("unit"), line => Assert.Contains(" health 1.00 ", line));
    }

    [Fact]
    public void CameraGlide_EasesToAStopOverItsWholeDuration()
    {
        // After the drag, the camera still moves between 0.05 and 0.2 units from 0.75 to 1.25
        // seconds into the glide: it keeps easing late but only a little.
        Run("drag -300 0 0.1", "wait 0.75");
        float late = Camera.main.transform.position.x;
        Run("wait 0.5");
        float settled = Camera.main.transform.position.x;
        Assert.InRange(settled - late, 0.05f, 0.2f);
    }

    [Fact]
    public void UnitBuilder_SpawnsInRowsOfFour_CapOfEightShakesTheCount()
    {
        PlayMission(4, barracks: 1);
        Run("press Start", "press Start", "tap -7.5 -20");
        for (int i = 0; i < 8; i++) Run("press BuyMelee", "wait 8.1");
        string[] units = Shown("unit");
        Assert.Equal(8, units.Length);
        for (int i = 0; i < 8; i++)
            Assert.Contains("unit Melee at (" + (-6.5f + i % 4).ToString(CultureInfo.InvariantCulture) + ", " + (i < 4 ? "-19.5" : "-18.4") + ") health 1.00 alive", units);

        Run("wait 0.5");
        Assert.Equal(new[] { "text UnitCount: 8/8" }, Shown("text UnitCount"));
        // At the 8/8 cap a purchase plays the chime instead of the building sound.
        string log = Run("press BuyMelee");
        Assert.Contains("sound chime_2_beeps 0.4", log);
        Assert.DoesNotContain("Building_JohnGallino", log);
        Animator anim = Find("UnitCount").GetComponent<Animator>();
        // The Animator's private trigger set is read by reflection to check that Shake was set.
        var triggers = (HashSet<string>)typeof(Animator).GetField("triggers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(anim);
        Assert.Contains("Shake", triggers);
    }
}
