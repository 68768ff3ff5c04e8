using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the Player does, on its own prefs file, with the game's statics back
/// at their first values; Run feeds the Player's commands and returns what was printed meanwhile.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static List<(FieldInfo field, object value)> initialStatics;
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly List<string> prefsFiles = new List<string>();
    private Runner runner;

    /// <summary>What the last start printed.</summary>
    protected string started;

    protected GameTest()
    {
        if (initialStatics == null)
        {
            initialStatics = typeof(GameController).Assembly.GetTypes()
                .Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => (f, f.GetValue(null))).ToList();
        }
        Console.SetOut(output);
        Launch();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        prefsFiles.ForEach(File.Delete);
    }

    /// <summary>Starts the program on a fresh prefs file holding only the given prefs (int or string values); none: a new player.</summary>
    protected string Launch(params (string key, object value)[] prefs)
    {
        prefsFiles.Add(PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json"));
        foreach ((string key, object value) in prefs)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, (string)value);
        }
        return Relaunch();
    }

    /// <summary>Starts the program again on the same prefs file: the next session.</summary>
    protected string Relaunch()
    {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in initialStatics) field.SetValue(null, value);
        PlayerPrefs.path = PlayerPrefs.path;
        Scenes.Register();
        runner = new Runner();
        return started = Capture(() => runner.Start());
    }

    /// <summary>Saved player data making the next start session number `sessions`, with the split tests' values.</summary>
    protected static (string, object) Player(int sessions = 2, int extraUnits = 0, int barracks = 0)
    {
        return ("PLAYER_JSON", "{\"sessions\":" + sessions + ",\"extraUnits\":" + extraUnits + ",\"barracksOnLaterLevels\":" + barracks + "}");
    }

    /// <summary>Runs the Player's commands; returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (string line in lines) runner.Run(line);
        });
    }

    /// <summary>Waits a tenth of a second at a time, at most the given seconds, until the text is printed; returns what was printed.</summary>
    protected string RunUntil(string text, float seconds)
    {
        string printed = "";
        for (int i = 0; i < seconds * 10 && !printed.Contains(text); i++) printed += Run("wait 0.1");
        return printed;
    }

    /// <summary>The results screen as a mission's end opens it: the mission's setup and result handed over, MainUI loaded.</summary>
    protected void Results(int level, int bestTime, GameResultsSetup.GameResultType result, int seconds)
    {
        GamePlaySetup.Instance = new GamePlaySetup(level, level, bestTime);
        GameResultsSetup.Instance = new GameResultsSetup(result, seconds);
        MainUiManager.currentScreen = MainUiScreen.GameResults;
        Capture(() => Engine.LoadScene("MainUI"));
        Run("wait 0.05");
    }

    protected string Capture(Action action)
    {
        int from = output.GetStringBuilder().Length;
        action();
        return output.GetStringBuilder().ToString(from, output.GetStringBuilder().Length - from);
    }

    /// <summary>The lines of `show` that start with the given text.</summary>
    protected string[] Shown(string prefix)
    {
        return Run("show").Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(prefix)).ToArray();
    }

    /// <summary>From a later session's main menu to the given mission (1-based) with the missions before it completed.</summary>
    protected string PlayMission(int mission, int extraUnits = 0, int barracks = 0)
    {
        var prefs = new List<(string, object)> { Player(2, extraUnits, barracks) };
        for (int level = 0; level < mission - 1; level++) prefs.Add(("LEVEL_" + level + "_COMPLETIONS", 1));
        Launch(prefs.ToArray());
        return Run("press Play", "press Mission " + mission);
    }

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>A live object by name (for what the screen shows but `show` does not print).</summary>
    protected static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);
}
