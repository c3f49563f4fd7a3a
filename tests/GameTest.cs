using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static instances, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays runs of the start with a config folder and working folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("tower").FullName;
    readonly string workingFolder = Directory.GetCurrentDirectory();
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.SetCurrentDirectory(workingFolder);
        Directory.Delete(folder, true);
    }

    /// <summary>Plays the commands; returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) Game.Run(command);
        return output.ToString().Substring(start);
    }

    /// <summary>A new run whose save slot 0 holds a new game changed as given, loaded from the menu.</summary>
    protected string LoadWith(Action<SaveData> change)
    {
        SaveData save = new SaveData();
        change(save);
        Game.Boot();
        PlayerPrefs.SetString("Save0", JsonUtility.ToJson(save));
        return Run("press LoadGame", "wait 0.1");
    }

    protected static SaveData Save { get { return SaveManager.Instance.nowSave; } }

    protected static Vector2 Hero { get { return GameObject.FindGameObjectWithTag("Player").transform.position; } }

    protected static GameObject Find(string name) { return Host.Find(name); }

    protected static string TextOf(string name) { return Find(name).GetComponentInChildren<Text>().text; }

    protected static bool Shown(string name) { return Find(name).activeInHierarchy; }
}
