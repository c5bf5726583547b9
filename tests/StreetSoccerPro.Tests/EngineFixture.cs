using UnityEngine;
using Xunit;

// The engine stand-in is one static player, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset player, empty PlayerPrefs and a seeded Random.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        Random.seed = 1;
    }
}
