// The host's (engine's) part of starting the game: sets where PlayerPrefs live, registers the scenes,
// starts LoadApp and runs the commands of the script file (first argument) or of standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = Environment.GetEnvironmentVariable("PLAYER_PREFS");
        PlayerPrefs.path = string.IsNullOrEmpty(prefs) ? "playerprefs.json" : prefs;
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Scenes.Register();
        Runner runner = new Runner();
        runner.Start();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string command = line.Split('#')[0].Trim();
            if (command.Length > 0) Console.WriteLine("> " + command);
            if (!runner.Run(line)) break;
        }
    }
}
