/*
 * These tests check game rules that need no match: timer expiry, notification delivery, difficulty
 * unlocks and coin payments, natural ordering of child components, and how linear attributes
 * combine. Each test builds what it needs with SceneKit and moves simulated time forward with
 * EngineHost.Run or Step. The scenarios are then checked through the classes' own public members.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on that need no match: timers, notifications, options, lists, attributes.</summary>
public class CoreRuleTests : EngineTest
{
    [Fact]
    public void TimerExpiresOnceCountsOnRearmsOnResetAndFreezes()
    {
        Timer timer = SceneKit.Make("Clock").Add<Timer>("timeoutInterval", 1f);
        int expiries = 0;
        // A call counts 1 only when args.Timer is this timer, so a raise from any other timer
        // would add 100 and fail the exact counts below.
        timer.Expired += (sender, args) => expiries += args.Timer == timer ? 1 : 100;

        // With a one-second interval, 1.5 seconds gives exactly one expiry, and Elapsed keeps
        // counting past the interval to about 1.5.
        EngineHost.Run(1.5f);
        Assert.Equal(1, expiries);
        Assert.InRange(timer.Elapsed, 1.45f, 1.55f);

        // Elapsed drops from about 1.5 to 0.5, and 0.2 more leaves it near 0.7, under the
        // interval, so the count stays 1.
        timer.AddElapsedTime(-1f);
        EngineHost.Run(0.2f);
        Assert.Equal(1, expiries);

        // After Reset, 1.1 seconds crosses the interval again, giving the second expiry.
        timer.Reset();
        EngineHost.Run(1.1f);
        Assert.Equal(2, expiries);

        float elapsed = timer.Elapsed;
        timer.TimeScale = 0f;
        EngineHost.Run(1f);
        Assert.Equal(elapsed, timer.Elapsed);

        timer.TimeScale = 1f;
        // With the timer's own scale back at 1, a global scale of zero still leaves Elapsed
        // exactly where it was.
        Time.timeScale = 0f;
        EngineHost.Run(1f);
        Assert.Equal(elapsed, timer.Elapsed);
    }

    public class Listener : MonoBehaviour
    {
        public readonly List<string> Heard = new List<string>();

        /// <summary>
        /// AddSubscriber names this method by the string "AnchorChosen". The entry joins the
        /// listener's and the anchor's names, so First hearing an anchor named Left records "First
        /// Left".
        /// </summary>
        public void AnchorChosen(TargetAnchorNotification notification)
        {
            Heard.Add(name + " " + notification.Anchor.name);
        }
    }

    [Fact]
    public void NotificationsReachLiveSubscribersOfTheirNameOnly()
    {
        NotificationCenter center = NotificationCenter.DefaultCenter;
        Listener first = SceneKit.Make("First").Add<Listener>();
        Listener second = SceneKit.Make("Second").Add<Listener>();
        Listener removed = SceneKit.Make("Removed").Add<Listener>();
        foreach (Listener listener in new[] { first, second, removed })
        {
            center.AddSubscriber(listener, "TargetAnchorChosen", "AnchorChosen");
        }
        // First also subscribes under "Other". Its single entry below shows that only the
        // subscription for the posted name is called.
        center.AddSubscriber(first, "Other", "AnchorChosen");
        center.RemoveSubscriber(removed, "TargetAnchorChosen", "AnchorChosen");
        Object.Destroy(second.gameObject);
        // One step lets the destroy requested above take effect before anything is posted.
        EngineHost.Step();

        SceneKit.Make("Left").Add<TargetAnchor>().Choose();
        Assert.Equal(new[] { "First Left" }, first.Heard);
        Assert.Empty(second.Heard);
        Assert.Empty(removed.Heard);

        // The center outlives scene loads.
        Program.Start(DataFolder);
        Assert.True(NotificationCenter.DefaultCenterCreated);
        Assert.Same(center, NotificationCenter.DefaultCenter);
    }

    [Fact]
    public void OnlyTheNextDifficultyCanBeBoughtAndOnlyWithEnoughCoins()
    {
        GameplayOptions options = GameplayOptions.SharedOptions;
        GameplayConfig config = GameplayConfig.SharedConfig;
        GameplayDifficultyConfig hard = config.GetDifficultyConfig(1);
        // 99 coins is short of the 100 that difficulty 1 turns out to cost, so nothing is charged
        // or unlocked.
        options.CoinsEarned = 99f;
        options.UnlockDifficulty(hard, config);
        Assert.False(options.CanPlayDifficulty(1));
        Assert.Equal(99f, options.CoinsEarned);

        options.CoinsEarned = 250f;
        // Difficulty 0 takes no coins. Difficulty 1 then takes 100, leaving 250 − 100 = 150.
        options.UnlockDifficulty(config.GetDifficultyConfig(0), config);
        Assert.Equal(250f, options.CoinsEarned);
        options.UnlockDifficulty(hard, config);
        Assert.True(options.CanPlayDifficulty(1));
        Assert.Equal(150f, options.CoinsEarned);

        // Asking for 151 out of 150 is refused with no charge, while 150 empties the balance to
        // exactly 0.
        Assert.False(options.PayCoins(151f));
        Assert.True(options.PayCoins(150f));
        Assert.Equal(0f, options.CoinsEarned);

        // Unlocks are kept per mode.
        options.SelectedModeIndex = 2;
        Assert.False(options.CanPlayDifficulty(1));
    }

    [Fact]
    public void DifficultyIndicesStepWithinTheListWithoutWrapping()
    {
        GameplayConfig config = GameplayConfig.SharedConfig;
        // There are two difficulties, since index 2 gives null. Stepping back from 0 stays at 0
        // and stepping forward from 1 stays at 1.
        Assert.Equal(new[] { 0, 0, 1, 1 }, new[] { config.GetPreviousDifficultyConfigIndex(0), config.GetPreviousDifficultyConfigIndex(1),
            config.GetNextDifficultyConfigIndex(0), config.GetNextDifficultyConfigIndex(1) });
        Assert.Null(config.GetDifficultyConfig(2));
    }

    [Fact]
    public void ChildListsSortNamesNaturallyAndSkipGrandchildren()
    {
        GameObject parent = SceneKit.Make("Parent");
        // The names are added out of order. Natural order compares the number runs as numbers, so
        // "Cell 2" comes before "Cell 10", where plain string order would put it after.
        foreach (string name in new[] { "Cell 10", "Cell 2", "Cell 1b", "Cell 1a" })
        {
            SceneKit.Make(name, parent.transform).Add<UILabel>();
        }
        // The grandchild sorts first in the full list, and the list built with true leaves it out.
        SceneKit.Make("Cell 0", parent.transform.Find("Cell 2")).Add<UILabel>();

        var all = new ChildComponentList<UILabel>(parent);
        var immediate = new ChildComponentList<UILabel>(parent, true);
        Assert.Equal(new[] { "Cell 0", "Cell 1a", "Cell 1b", "Cell 2", "Cell 10" }, all.Select(label => label.name));
        Assert.Equal(new[] { "Cell 1a", "Cell 1b", "Cell 2", "Cell 10" }, immediate.Select(label => label.name));
        Assert.Equal("Cell 2", immediate["Cell 2"].name);
    }

    [Fact]
    public void AttributesAddOffsetsThenMultiplyFactorsAndReplaceByName()
    {
        var attribute = new FloatLinearAttribute { BaseValue = 10f };
        attribute.SetOffset("Stage", 2f);
        attribute.SetFactor("Difficulty", 1.5f);
        // Offsets are added before factors multiply: (10 + 2) × 1.5 = 18. Setting an existing name
        // replaces its value, giving (10 + 4) × 0.5 = 7.
        Assert.Equal(18f, attribute.CompositeValue);
        attribute.SetFactor("Difficulty", 0.5f);
        attribute.SetOffset("Stage", 4f);
        Assert.Equal(7f, attribute.CompositeValue);

        var scale = new Vector3LinearAttribute { BaseValue = new Vector3(1f, 2f, 3f) };
        scale.SetFactor("Difficulty", new Vector3(0.5f, 0.5f, 2f));
        // Vector factors multiply per component: (1×0.5, 2×0.5, 3×2) = (0.5, 1, 6).
        Assert.Equal(new Vector3(0.5f, 1f, 6f), scale.CompositeValue);
    }
}
