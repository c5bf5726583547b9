using System;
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
