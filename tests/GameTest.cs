using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game from the start's own scene, with an empty save of its own, and
/// plays it through the start's typed commands.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs"));
        PlayerPrefs.DeleteAll();
        Host.ClearScene();
        Time.timeScale = 1f;   // a new process
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
        Scene.Build();
    }

    protected static GameController Game { get { return GameController.Instance; } }

    protected static PlayerData Player { get { return GameController.Instance.playerData; } }

    /// <summary>Runs typed commands, one a line, as the start reads them.</summary>
    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    /// <summary>Closes the intro as its button does, then the tutorial of a new save, so the game runs.</summary>
    protected static void Play()
    {
        Run("click GameController SwitchIntro false", "click GameController OpenTutor", "hide Tutor", "click GameController OpenTutor");
    }

    protected static GameObject Find(string path) { return Commands.Find(path); }

    protected static int Count(ItemType type)
    {
        var items = InventoryBackpack.Instance.itemsDictionary;
        return items.ContainsKey(type) ? items[type].count : 0;
    }

    /// <summary>What the start would show for an object: its active objects with texts and counts.</summary>
    protected string Screen(string path)
    {
        var before = output.ToString().Length;
        Run("screen " + path);
        return output.ToString().Substring(before);
    }

    /// <summary>Quits and starts again: the scene is built anew, the save stays.</summary>
    protected static void Restart()
    {
        Host.ClearScene();
        Time.timeScale = 1f;
        Scene.Build();
    }
}
