// Shared set-up for the tests: each test starts from a fresh engine and an empty save, and drives the scene
// that example/ builds through its own commands, as a user at the start would.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_STUB_DATA_DIR", Path.Combine(Path.GetTempPath(), "fruitball-tests"));
    }

    protected GameTest()
    {
        Host.Reset();
        Host.ResetPrefs();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>Loads a scene as the start does and lets the game settle.</summary>
    protected static void Boot(int scene = 0)
    {
        Scenes.Boot(scene);
        Host.Run(1.5f);
    }

    /// <summary>Runs the start's commands one after another and returns what they printed.</summary>
    protected static string Do(params string[] lines)
    {
        string output = "";
        foreach (var line in lines)
        {
            output += Commands.Execute(line) + "\n";
        }
        Assert.DoesNotContain("error:", output);
        return output;
    }

    protected static string Show()
    {
        return Commands.Show();
    }

    protected static GameManager Game { get { return GameManager.Instance; } }
    protected static PrefsManager Prefs { get { return PrefsManager.Instance; } }
    protected static UIManager UI { get { return UIManager.Instance; } }
    protected static long Today { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400L; } }
}
