/*
 * Checks that PlayerPrefsSerializer, which saves its entries under one key, round-trips names
 * holding separators, quotes or nothing at all. It also checks that values read back as typed
 * numbers, and that loaded entries not added again are kept at the next Serialize.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PersistenceRuleTests : EngineTest
{
    [Fact]
    public void SerializerRoundTripsAnyNameAndKeepsEntriesNotAddedAgain()
    {
        var writer = new PlayerPrefsSerializer { Key = "Set" };
        writer.AddEntries(new Dictionary<string, int> { { "Over Hand", 3 }, { "a:1;b=2,\"c\"", 4 }, { "", 5 } });
        writer.AddEntry("Ratio", 2.5f.ToString());
        writer.Serialize();

        var reader = new PlayerPrefsSerializer { Key = "Set" };
        reader.Deserialize();
        var ints = new Dictionary<string, string>();
        reader.GetEntries(ints);
        // Ordinal order puts the empty name first and uppercase before lowercase, so
        // "a:1;b=2,\"c\"" sorts last.
        Assert.Equal(new[] { "", "Over Hand", "Ratio", "a:1;b=2,\"c\"" }, new SortedSet<string>(ints.Keys, System.StringComparer.Ordinal));
        float ratio;
        Assert.True(reader.GetValue("Ratio", out ratio));
        Assert.Equal(2.5f, ratio);
        int missing;
        // A missing name returns false and leaves the out value at zero.
        Assert.False(reader.GetValue("Missing", out missing));
        Assert.Equal(0, missing);

        // Entries loaded and not re-added survive the next save.
        reader.AddEntry("Over Hand", "7");
        reader.Serialize();
        var again = new PlayerPrefsSerializer { Key = "Set" };
        again.Deserialize();
        int value;
        Assert.True(again.GetValue("a:1;b=2,\"c\"", out value));
        Assert.Equal(4, value);
        Assert.True(again.GetValue("Over Hand", out value));
        Assert.Equal(7, value);
    }
}
