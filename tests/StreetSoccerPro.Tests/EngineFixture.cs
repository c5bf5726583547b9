using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static player, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset player, empty PlayerPrefs in a fresh folder and a seeded Random,
/// and plays through the example host's scenes and commands as a player would.
/// </summary>
public abstract class EngineTest
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "street-soccer-tests", Guid.NewGuid().ToString());

    protected EngineTest()
    {
        EngineHost.Reset();
        PlayerPrefs.UseFolder(DataFolder);
        UnityEngine.Random.seed = 1;
    }

    /// <summary>Boots the program and waits for the main menu.</summary>
    protected void Boot()
    {
        Program.Start(DataFolder);
        EngineHost.Run(1f);
    }

    /// <summary>Boots, picks Quick Sniper in the main menu and its intro, and waits past the title card into gameplay.</summary>
    protected void StartMatch()
    {
        Boot();
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed", "press ModeIntro PlayButtonPressed", "wait 5");
    }

    /// <summary>A swipe from below the player up to where the object at path, moved up and right by metres, is on screen through the gameplay camera.</summary>
    protected static void SwipeAt(string path, float up = 0f, float dy = 0f, float seconds = 0.2f, float right = 0f)
    {
        Camera camera = Find("Gameplay").GetComponent<GameplayController>().GameplayCamera;
        Vector3 point = camera.WorldToScreenPoint(Find(path).transform.position + Vector3.up * up + Vector3.right * right);
        Play(string.Format(CultureInfo.InvariantCulture, "swipe 240 100 {0} {1} {2}", point.x, point.y + dy, seconds));
    }

    /// <summary>What `show` prints of an actor: where it is on screen and the clips it plays ("" when it is not shown).</summary>
    protected static string Actor(string name)
    {
        return Program.Show().Split('\n').Select(line => line.Trim()).FirstOrDefault(line => line.StartsWith(name + " ")) ?? "";
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.DoesNotContain("error", Program.Run(command));
        }
    }

    /// <summary>The text of the label at "Object/Child/..." among the active objects.</summary>
    protected static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    protected static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    protected static bool Recorded(string part)
    {
        return EngineHost.Records.Any(record => record.Contains(part));
    }

    /// <summary>The scene loaded singly (an environment may be loaded on top of it).</summary>
    protected static string Scene
    {
        get { return EngineHost.LoadedScenes.FirstOrDefault(); }
    }
}
