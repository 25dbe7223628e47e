using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection { }

/// <summary>Runs the game in this process through the host, each run on a fresh PlayerPrefs file.</summary>
public static class Game
{
    /// <summary>Starts the scene on a new, empty PlayerPrefs file (or the given one) and carries out the commands; returns what was printed.</summary>
    public static string Run(string scene, params string[] commands)
    {
        return RunWith(NewPrefs(), scene, commands);
    }

    /// <summary>The path of a new, not yet written PlayerPrefs file.</summary>
    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
    }

    public static string RunWith(string prefsFile, string scene, params string[] commands)
    {
        Then("quit"); // the last run quits as a player's does, storing into its own PlayerPrefs file
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        var output = new StringWriter();
        GameHost.Out = output;
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            GameHost.Start(scene);
            foreach (string c in commands) GameHost.Execute(c);
        }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>Carries out more commands in the running game.</summary>
    public static string Then(params string[] commands)
    {
        var output = new StringWriter();
        GameHost.Out = output;
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try { foreach (string c in commands) GameHost.Execute(c); }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }
}
