using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts clean: its own saved-data file, no managers, normal time, ads ready, and the
/// host's scenes registered. Run drives the host with its typed commands and returns what it printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter _output = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        PlayerPrefs.FileName = _prefs;
        ManagersList.RemoveAll();
        TutorialCoin.ClearList();
        Time.timeScale = 1;
        Advertisement.Ready = true;
        Engine.QuitRequested = false;
        Input.touches = new Touch[0];
        ApplicationModel.SelectedWeapon = null;
        ApplicationModel.SelectedSkin = null;
        Scene.Register();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(_output);
    }

    /// <summary>Loads a scene as the host does: built, awake and started.</summary>
    protected void Load(string scene) => Program.Load(scene);

    /// <summary>Runs host commands; returns what was printed while they ran.</summary>
    protected string Run(params string[] commands)
    {
        int start = _output.GetStringBuilder().Length;
        foreach (string command in commands) Program.Execute(command);
        return _output.ToString().Substring(start);
    }

    /// <summary>The scene's component of type T.</summary>
    protected static T Find<T>() where T : Component => Engine.FindObject<T>();

    /// <summary>The text shown by the active object at that path, as the screen command prints it.</summary>
    protected string Screen(string path)
    {
        foreach (string line in Run("screen").Split('\n'))
            if (line.TrimStart().StartsWith(path + ":")) return line.Substring(line.IndexOf(':') + 1).Trim();
        return null;
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        File.Delete(_prefs);
    }
}
