/*
 * Fifteen xUnit facts, one per job, drive the game only through the harness. The base constructor
 * has already started a first session on a new prefs file, so a test that needs no saved data
 * begins straight in mission 1. The others call Launch, Player or PlayMission to start over on
 * chosen prefs. Commands go through Run, and checks read the lines of `show` through Shown, prefs
 * through Pref, or live objects through Find. Launch and Relaunch reset the engine and the game's
 * statics, so one test can chain several sessions whose state comes only from the prefs file.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each of the fifteen jobs, played through the Player's commands.</summary>
public class JobTests : GameTest
{
    // Mission 1's tutorial up to the unit sent away: press start, select the unit, move it.
    private static readonly string[] TutorialToMove = { "press Start", "wait 1.5", "tap 0.5 -19", "wait 1", "tap -7 -16" };

    [Fact]
    public void Job01_Start_FirstSessionOpensMission1_LaterOnesTheMenu_SessionsCountedAndLogged()
    {
        // The constructor's Launch with no prefs is a first session, so `started` holds its
        // start-up output; the second event carries the number that Job13 shows as the build
        // number.
        Assert.Contains("Flurry event FAL {}", started);
        Assert.Contains("Flurry event FAL_1001801 {}", started);
        Assert.Equal(new[] { "scene GamePlay" }, Shown("scene"));
        Assert.Equal(new[] { "text Heading: YOUR MISSION" }, Shown("text Heading"));
        // The first session writes PLAYER_JSON itself, already at sessions 2, so the next start
        // counts as a later session.
        Assert.Equal("{\"sessions\":2,\"extraUnits\":1,\"barracksOnLaterLevels\":1}", PlayerPrefs.GetString("PLAYER_JSON"));

        // Relaunch keeps the same prefs file, so this is the second session: none of the
        // first-session events, the menu instead of a mission, and the counter stepped to 3.
        Assert.DoesNotContain("FAL", Relaunch());
        Assert.Equal(new[] { "scene MainUI" }, Shown("scene"));
        Assert.Equal("{\"sessions\":3,\"extraUnits\":1,\"barracksOnLaterLevels\":1}", PlayerPrefs.GetString("PLAYER_JSON"));

        // Player(5) makes this start session 5, which logs the session event with the win and fail
        // totals from prefs; the next start, session 6, logs no such event.
        Launch(Player(5), ("TOTAL_WINS", 4), ("TOTAL_FAILS", 2));
        Assert.Contains("Flurry event SESSION_5 {TOTAL_WINS=4, TOTAL_FAILS=2}", started);
        Assert.DoesNotContain("SESSION_6", Relaunch());
    }

    [Fact]
    public void Job02_Menus_TabsScreensBackButtonEscapeAndTopBar()
    {
        // Player() defaults to sessions 2, so start-up lands on the menu's home tab instead of
        // mission 1.
        Launch(Player());
        Assert.Equal(new[] { "text HomeTabTitle: HOME" }, Shown("text"));
        Assert.Contains("button Settings", Shown("button Settings"));
        Assert.Empty(Shown("button Back"));

        Run("press Shop");
        Assert.Equal(new[] { "text ShopTabTitle: SHOP" }, Shown("text"));
        Run("press Settings");
        // Only the first line is checked because the Settings screen prints more text lines than
        // its title.
        Assert.Equal("text SettingsScreenTitle: SETTINGS", Shown("text")[0]);
        Assert.Empty(Shown("button Settings"));
        Assert.Contains("button Back", Shown("button Back"));
        // Each press releases the key one frame later than the last, so it falls on every frame of the fixed-step cycle.
        for (int frame = 0; frame < 6; frame++)
        {
            // On each of the six passes, Escape must act as Back and return to the tab Settings
            // was opened from, Shop, not Home.
            Run("press Settings", "wait 0.0167", "key Escape");
            Assert.Equal(new[] { "text ShopTabTitle: SHOP" }, Shown("text"));
        }

        Run("press Home", "press Play");
        Assert.Equal("text LevelSelectScreenTitle: MISSIONS", Shown("text")[0]);
        Run("press Back");
        Assert.Equal(new[] { "text HomeTabTitle: HOME" }, Shown("text"));
    }

    [Fact]
    public void Job03_LevelSelect_TwentyButtons_LockedUntilPreviousCompleted_StarsFromBestTime()
    {
        // LEVEL_0 is mission 1. With it completed at a best time of 150 seconds, missions 1 and 2
        // are open and the other 18 are locked.
        Launch(Player(), ("LEVEL_0_COMPLETIONS", 1), ("LEVEL_0_BEST_TIME", 150));
        Run("press Play");
        Assert.Equal(20, Shown("button PlayLevelButton(Clone)").Length);
        string[] locks = Shown("button LockIcon");
        Assert.Equal(18, locks.Length);
        // Locks are listed in button order, so the first sits on mission 3, the first whose
        // previous mission is not completed.
        Assert.Equal("button LockIcon on Mission 3", locks[0]);
        // Only a mission with a best time prints a stars line; 150 seconds earns 2.
        Assert.Equal(new[] { "stars Mission 1: 2" }, Shown("stars"));

        // Pressing a locked mission does nothing, so the scene stays MainUI.
        Run("press Mission 3");
        Assert.Equal(new[] { "scene MainUI" }, Shown("scene"));
        Assert.Contains("MapGenerator.cs Generate Map: Map 2", Run("press Mission 2"));
        Assert.Equal(new[] { "scene GamePlay" }, Shown("scene"));
    }

    [Fact]
    public void Job04_PlayLevel_MapBuiltFromLayout_UnitsPlacedAfterTheGrid_GameStarts()
    {
        PlayMission(2);
        // Maps is 0-based, so Maps[1] is mission 2's map, named Map 2 above.
        string layout = MapsManager.Instance.Maps[1].Layout;
        string[] units = Shown("unit");
        string[] buildings = Shown("building");
        // Each layout character is one tile: m, s and l place units and T, M and W place
        // buildings, so the counts must match what `show` prints.
        Assert.Equal(layout.Count(c => "msl".IndexOf(c) >= 0), units.Length);
        Assert.Equal(layout.Count(c => "TMW".IndexOf(c) >= 0), buildings.Length);
        Assert.Contains("unit LongRange at " + Tile(layout, 'l') + " health 1.00 alive", units);
        Assert.Contains("building Main player 2 at " + Tile(layout, 'M') + " health 1.00", buildings);
        // Tiles coded 1 become trees and 0 become empty collider tiles, one clone each.
        Assert.Equal(layout.Count(c => c == '1'), Engine.Objects.Count(g => g.name == "Tree(Clone)"));
        Assert.Equal(layout.Count(c => c == '0'), Engine.Objects.Count(g => g.name == "EmptyWithCollider(Clone)"));

        Run("wait 1");
        // Here the count has no "/8" part, unlike the barracks mission in Job07.
        Assert.Equal(new[] { "text UnitCount: " + units.Length }, Shown("text UnitCount"));
    }

    // Where the layout's first tile of that code lies, as `show` prints it.
    private static string Tile(string layout, char code)
    {
        // The layout runs row by row over a 30-wide grid. For i = 65, the column is 5, so x =
        // -14.5 + 5 = -9.5, and the row is 2, so y = 22 - 2 = 20, giving "(-9.5, 20.0)".
        int i = layout.IndexOf(code);
        // x uses the invariant culture so the decimal point matches `show` on any machine; y is a
        // whole number, so ".0" is appended as text.
        return "(" + (-14.5f + i % 30).ToString("0.0#", CultureInfo.InvariantCulture) + ", " + (22 - i / 30) + ".0)";
    }

    [Fact]
    public void Job05_CommandUnits_SelectShiftAddMoveWithMarkerAttackAndRefuseInvalidTile()
    {
        PlayMission(4);
        // Shift on the second tap adds a second melee unit to the selection instead of replacing
        // the first.
        Run("press Start", "press Start", "tap -6.5 -15", "wait 1.6", "tap -3.5 -15 shift");
        Assert.Equal(2, Shown("unit Melee").Count(l => l.EndsWith("alive selected")));

        // A tap on a tile that cannot be reached places no marker and leaves both units where they
        // were, still selected.
        Run("tap -11.5 -6", "wait 1");
        Assert.Empty(Shown("marker"));
        Assert.Contains("unit Melee at (-6.5, -15.0) health 1.00 alive selected", Shown("unit"));

        Run("tap -5 -10");
        // The marker's y is -9.94, not the tapped -10, so the assertion pins the exact point the
        // game chose.
        Assert.Equal(new[] { "marker at (-5.0, -9.94)" }, Shown("marker"));
        Run("wait 3");
        Assert.Equal(2, Shown("unit Melee at (-5.0, -9.94)").Length);

        // The drag pans the camera so the enemy tower at (0.5, 2) is on screen; tapping it plays
        // the tap sound at volume 1 and selects it.
        Run("drag 0 -300 0.5", "wait 1");
        Assert.Contains("sound tap 1", Run("tap 0.5 2"));
        Assert.Equal(new[] { "building Tower player 2 at (0.5, 2.0) health 1.00 selected" }, Shown("building Tower player 2 at (0.5"));
    }

    [Fact]
    public void Job06_Combat_UnitsAndTowerShootEachOther_DestroyedTowerOpensItsCell()
    {
        PlayMission(4);
        Run("press Start", "press Start", "tap -6.5 -15", "wait 1.6", "tap -3.5 -15 shift", "drag 0 -300 0.5", "wait 1", "tap 0.5 2", "wait 15");
        // After 15 seconds the tower is at half health and a melee unit has lost a fifth, so both
        // sides deal damage.
        Assert.Equal(new[] { "building Tower player 2 at (0.5, 2.0) health 0.50 selected" }, Shown("building Tower player 2 at (0.5"));
        Assert.Contains("unit Melee at (-0.5, -0.84) health 0.80 alive selected", Shown("unit"));

        // Twenty more seconds destroy the tower, which prints the grid update message; the same
        // tap then moves both units into its cell.
        Assert.Contains("UPDATE THE GRID!", Run("wait 20"));
        Assert.Empty(Shown("building Tower player 2 at (0.5"));
        Run("tap 0.5 2", "wait 5");
        Assert.Equal(2, Shown("unit Melee at (0.5, 2.06)").Length);
    }

    [Fact]
    public void Job07_Barracks_FooterBuyButtons_TrainingProgress_UnitSpawnsInFront()
    {
        // barracks: 1 sets barracksOnLaterLevels, which gives this mission a barracks and the 0/8
        // count.
        PlayMission(4, barracks: 1);
        Run("press Start", "press Start", "wait 1");
        Assert.Empty(Shown("button Buy"));
        Assert.Equal(new[] { "text UnitCount: 0/8" }, Shown("text UnitCount"));

        // Tapping the barracks fills the footer with one buy button per unit type.
        Run("tap -7.5 -20");
        Assert.Equal(new[] { "button BuyMelee", "button BuyShortRange", "button BuyLongRange" }, Shown("button Buy"));
        Assert.Contains("sound MaleAdvisor6_Building_JohnGallino 1", Run("press BuyMelee", "wait 2"));
        Assert.True(Find("Display").activeSelf);
        // `show` does not print the training display, so it is read through Find; its fill is
        // PercentFill's local y scale.
        Assert.InRange(Find("PercentFill").transform.localScale.y, 0.7f, 0.8f);

        Run("wait 6.5");
        // By then training has ended: the unit stands in front of the barracks, the display hides,
        // and the count reads 1/8.
        Assert.Equal(new[] { "unit Melee at (-6.5, -19.5) health 1.00 alive" }, Shown("unit"));
        Assert.False(Find("Display").activeSelf);
        Assert.Equal(new[] { "text UnitCount: 1/8" }, Shown("text UnitCount"));

        // The trained unit was never selected; it still dies with its voice.
        Run("wait 1");
        // Calls Attacked directly with 60 damage, enough to kill it, to check the death voice of a
        // unit that was never selected.
        Assert.Contains("sound Male6_Death2_ToddBooth", Capture(() => InvasionUnitManager.Instance.GetUnits()[0].Attacked(60)));
    }

    [Fact]
    public void Job08_EndOfMission_ThroneDown_VictoryBannerStatsSavedThenResults()
    {
        // Runs in the constructor's mission 1: the tutorial, an attack order, a long wait, then a
        // second order.
        Run(TutorialToMove);
        Run("wait 6", "tap 0.5 0", "wait 45", "tap -9.5 5");
        // RunUntil polls in 0.1-second steps, so the exact end time need not be known.
        Assert.Contains("GAMEOVER - VICTORY!", RunUntil("GAMEOVER", 60));
        // The stats are saved as soon as the game ends, but the banner text appears only half a
        // second later.
        Assert.Empty(Shown("text WonText"));
        Assert.Equal(1, Pref("LEVEL_0_COMPLETIONS"));
        Assert.Equal(1, Pref("TOTAL_WINS"));
        Assert.InRange(Pref("LEVEL_0_BEST_TIME"), 60, 90);

        Run("wait 0.5");
        Assert.Equal(new[] { "text WonText: VICTORY!" }, Shown("text WonText"));
        Assert.Empty(Shown("text LoseText"));
        Assert.Equal(new[] { "scene GamePlay" }, Shown("scene"));
        Run("wait 2.6");
        Assert.Equal(new[] { "scene MainUI" }, Shown("scene"));
        Assert.Equal(new[] { "text ResultText: MISSION 1 COMPLETED!" }, Shown("text ResultText"));
    }

    [Fact]
    public void Job09_Results_MissionTimeBestStarsButtonsAndPrompts()
    {
        // The results screen reads completion from prefs, so the win's record is written first.
        PlayerPrefs.SetInt("LEVEL_4_COMPLETIONS", 1); // as the win recorded it
        // Level 4 is mission 5. A 90-second win against a 100-second best gives time 1:30 and NEW
        // BEST.
        Results(4, 100, GameResultsSetup.GameResultType.Won, 90);
        Assert.Equal(new[] { "text ResultText: MISSION 5 COMPLETED!" }, Shown("text ResultText"));
        Assert.Equal(new[] { "text Time: 1:30" }, Shown("text Time:"));
        Assert.Equal(new[] { "text BestTime: NEW BEST!" }, Shown("text BestTime"));
        Assert.Equal(new[] { "button Replay (Replay Mision)", "button Next (Next Mission)" }, Shown("button Replay").Concat(Shown("button Next")));
        Assert.Equal(new[] { "text RatePromptModalTitle: ENJOYING THE GAME? PLEASE RATE IT!" }, Shown("text RatePrompt"));
        // Stars show only after a 1.5-second reveal; 90 seconds earns 3.
        Assert.Contains("stars ResultStars: 3", Run("wait 1.5", "show"));
        Run("press Close");
        Assert.Empty(Shown("text RatePrompt"));
        Assert.Contains("MapGenerator.cs Generate Map: Map 6", Run("press Next Mission"));

        // A 200-second win against a best of 200 is not a new best, so the best shows as 3:20,
        // with 1 star and no rate prompt.
        Results(4, 200, GameResultsSetup.GameResultType.Won, 200);
        Assert.Equal(new[] { "text BestTime: BEST: 3:20" }, Shown("text BestTime"));
        Assert.Empty(Shown("text RatePrompt"));
        Assert.Contains("stars ResultStars: 1", Run("wait 1.5", "show"));

        // Level 19 is the twentieth and last mission, so the all-missions modal shows and there is
        // no Next button.
        Results(19, 0, GameResultsSetup.GameResultType.Won, 100);
        Assert.Equal(new[] { "text FinishedAllLevelsModalTitle: YOU COMPLETED EVERY MISSION!" }, Shown("text FinishedAll"));
        Assert.Equal(new[] { "text RatePromptModalTitle: ENJOYING THE GAME? PLEASE RATE IT!" }, Shown("text RatePrompt"));
        Assert.Empty(Shown("button Next"));

        // A loss hides the time and Replay and offers Try Again, which reloads Map 1.
        Results(0, 0, GameResultsSetup.GameResultType.Lost, 30);
        Assert.Equal(new[] { "text ResultText: MISSION 1 FAILED" }, Shown("text ResultText"));
        Assert.Empty(Shown("text Time"));
        Assert.Empty(Shown("button Replay"));
        Assert.Contains("MapGenerator.cs Generate Map: Map 1", Run("press Try Again"));
    }

    [Fact]
    public void Job10_Tutorial_GuidedStepsOnMission1_CoachStartAndHintGateInputOnMission2()
    {
        Run("press Start", "wait 1.5");
        Assert.Equal(new[] { "text ShortMessage: Tap to select unit" }, Shown("text ShortMessage"));
        Run("tap 0.5 -19");
        Assert.Equal(new[] { "text ShortMessage: Tap on screen to move unit" }, Shown("text ShortMessage"));
        Run("wait 1", "tap -7 -16", "wait 2");
        Assert.Equal(new[] { "text ShortMessage: Tap on enemy building to attack" }, Shown("text ShortMessage"));

        PlayMission(2);
        // Skip(2) drops the clock and unit count lines, which Job12 shows come first.
        Assert.Equal(new[] { "text Heading: GOOD NEWS", "text Body: New units: ARCHER and KNIGHT" }, Shown("text").Skip(2));
        Run("tap -4.5 -17");
        Run("press Start");
        Assert.Equal(new[] { "text Heading: HINT", "text Body: You can only select 1 unit at a time" }, Shown("text").Skip(2));
        // While the hint is up, taps are ignored and no unit becomes selected; only after Start
        // does the same tap select.
        Run("tap -4.5 -17");
        Assert.DoesNotContain(Shown("unit"), l => l.EndsWith("selected"));
        Run("press Start", "tap -4.5 -17");
        Assert.Equal(new[] { "unit Melee at (-4.5, -17.0) health 1.00 alive selected" }, Shown("unit").Where(l => l.EndsWith("selected")));
    }

    [Fact]
    public void Job11_Camera_DragPansWithInertiaClamped_AnimatedMoves_FitsScreen_NoPanWhilePaused()
    {
        Assert.Equal(new[] { "camera at (-9.5, 20.0, -9.5) size 12.44" }, Shown("camera"));
        // A 100-pixel drag to the right over half a second moves the camera about 1.5 units toward
        // negative x.
        Run("drag 100 0 0.5");
        float x = Camera.main.transform.position.x;
        Assert.InRange(x, -11.2f, -10.8f);
        Run("wait 1");
        float glided = Camera.main.transform.position.x;
        // After release the camera glides at least 0.3 further, then stops, so the second wait
        // leaves x unchanged.
        Assert.True(glided < x - 0.3f);
        Run("wait 1");
        Assert.Equal(glided, Camera.main.transform.position.x);
        // A very large drag is clamped at the map's edge, x -12 and z 8.
        Run("drag 2000 -2000 0.5", "wait 1");
        Assert.Equal(new[] { "camera at (-12.0, 20.0, 8.0) size 12.44" }, Shown("camera"));

        Run("press Pause", "drag -500 500 0.5", "wait 1");
        Assert.Equal(new[] { "camera at (-12.0, 20.0, 8.0) size 12.44" }, Shown("camera"));
        // After Resume, Start animates the camera to within 0.4 of (0.2, 20, -29).
        Run("press Resume", "press Start", "wait 3");
        Assert.True(Vector3.Distance(new Vector3(0.2f, 20, -29), Camera.main.transform.position) < 0.4f);

        Run("screen 1920 1080", "wait 3.1");
        // Landscape 1920x1080 gives 7*2*1080/1920 = 7.875; portrait 1080x2400 below gives
        // 6.5*2400/1080 ≈ 14.44.
        Assert.Equal(7 * 2 * 1080 / 1920f, Camera.main.orthographicSize, 3);
        Run("screen 1080 2400", "wait 3.1");
        Assert.Equal(6.5f * 2400 / 1080, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void Job12_ClockStartsAtFirstSelection_UnitCountShown()
    {
        Run("wait 1");
        Assert.Equal(new[] { "text Clock: 0:00", "text UnitCount: 3" }, Shown("text").Take(2));
        Run("press Start", "wait 3");
        // Start alone does not start the clock; the first selecting tap does, and 5.5 seconds
        // later it shows whole seconds, 0:05.
        Assert.Equal(new[] { "text Clock: 0:00" }, Shown("text Clock"));
        Run("tap 0.5 -19", "wait 5.5");
        Assert.Equal(new[] { "text Clock: 0:05" }, Shown("text Clock"));
    }

    [Fact]
    public void Job13_Settings_SoundPrefToggleDataEditorLinksBuildNumberSceneChangerDelete()
    {
        // These win and fail totals reappear as 3 and 4 in the feedback subject below, with %20
        // for spaces.
        Launch(Player(), ("TOTAL_WINS", 3), ("TOTAL_FAILS", 4));
        Run("press Settings", "press SoundEffects");
        Assert.Equal(new[] { "button SoundEffects (Off)" }, Shown("button SoundEffects"));
        Assert.Equal(1, Pref("SOUND_EFFECTS_OFF"));
        Run("press PrefToggle");
        Assert.Equal(new[] { "text PrefToggleText: EXTRA_UNITS = 1" }, Shown("text PrefToggleText"));
        Assert.Equal(new[] { "text BuildNumber: BUILD NUMBER: 1001801" }, Shown("text BuildNumber"));

        // Saving text that is not JSON leaves the input showing the stored PLAYER_JSON; malformed
        // JSON logs an error and keeps the saved value.
        Run("type PlayerJSONInput RiseUp", "press Save");
        Assert.Equal(new[] { "input PlayerJSONInput: " + PlayerPrefs.GetString("PLAYER_JSON") }, Shown("input"));
        string saved = PlayerPrefs.GetString("PLAYER_JSON");
        Assert.Contains("Error loading text into PlayerJSON", Run("type PlayerJSONInput {sessions", "press Save"));
        Assert.Equal(saved, PlayerPrefs.GetString("PLAYER_JSON"));
        // Valid JSON is stored as typed and loaded into PlayerJSON.Instance at once.
        Run("type PlayerJSONInput {\"sessions\":7,\"extraUnits\":1,\"barracksOnLaterLevels\":1}", "press Save");
        Assert.Equal("{\"sessions\":7,\"extraUnits\":1,\"barracksOnLaterLevels\":1}", PlayerPrefs.GetString("PLAYER_JSON"));
        Assert.Equal(7, PlayerJSON.Instance.sessions);

        Assert.Contains("open mailto:support@example.com?Subject=Feedback(3%204%20t0)", Run("press Email"));
        Assert.Contains("open https://example.com/android", Run("press Website"));
        // DeletePrefs clears every pref, so int keys read 0 and PLAYER_JSON reads its empty
        // default.
        Run("press DeletePrefs");
        Assert.Equal(0, Pref("TOTAL_WINS"));
        Assert.Equal("", PlayerPrefs.GetString("PLAYER_JSON"));
        Run("press TestGamePlay");
        Assert.Equal(new[] { "scene GamePlay" }, Shown("scene"));
    }

    [Fact]
    public void Job14_SoundsAndUnitVoices_NoneWhileSoundEffectsOff()
    {
        string played = Run("press Start", "wait 1.5", "tap 0.5 -19");
        Assert.Contains("sound select 0.25", played);
        // The voice line is matched by prefix only, since which line plays is not fixed here.
        Assert.Contains("sound Male23_", played);

        // With SOUND_EFFECTS_OFF set, the same selection still works, but nothing prints a sound
        // line, start-up included.
        played = Launch(("SOUND_EFFECTS_OFF", 1)) + Run("press Start", "wait 1.5", "tap 0.5 -19");
        Assert.Equal(new[] { "unit ShortRange at (0.5, -19.0) health 1.00 alive selected" }, Shown("unit ShortRange at (0.5"));
        Assert.DoesNotContain("sound ", played);
    }

    [Fact]
    public void Job15_Analytics_EventsReachBothSdks()
    {
        Launch(Player());
        string logged = Run("press Play", "press Mission 1");
        // Each event reaches both analytics outputs; level and map are 0-based.
        Assert.Contains("Flurry event PLAY_LEVEL {level=0, map=0, FlurrysUnityPlugin=1}", logged);
        Assert.Contains("GameAnalytics design PLAY_LEVEL", logged);
        Assert.Contains("GameAnalytics progression Start LEVEL_000", logged);
        Assert.Contains("Flurry event LOADED_GAMEPLAY {}", logged);
        Assert.Contains("GameAnalytics design LOADED_GAMEPLAY", logged);
    }
}
