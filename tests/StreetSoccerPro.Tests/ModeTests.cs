/*
 * Plays whole matches of the Precision Sniper, Shatter, Ultimate Sniper and Quick Sniper modes
 * through scripted presses, swipes and waits. It then checks HUD text, saved statistics,
 * achievements and score submissions. StartMode boots the game and enters a mode, and Hit throws
 * at a named object and waits out the result. ClearShatter walks the Shatter targets stage by
 * stage, and Ultimate Sniper reuses it under its own "Shatter" root. HUD values are read only
 * after a helper's wait, so the assertions depend on those waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Precision Sniper, Shatter and Ultimate Sniper matches, and the achievements that follow play.</summary>
public class ModeTests : EngineTest
{
    /// <summary>
    /// A throw that scores nothing: in the Precision test five of them take the throws from 6 to 1.
    /// </summary>
    private const string Miss = "swipe 240 100 420 700";

    /// <summary>
    /// Presses the mode's menu button twice, then play, and waits 4.5 seconds so the match is
    /// running before the first throw.
    /// </summary>
    private void StartMode(string button)
    {
        Boot();
        Play("press MainMenu " + button, "press MainMenu " + button, "press ModeIntro PlayButtonPressed", "wait 4.5");
    }

    /// <summary>
    /// Stage 1 has two targets and stages 2 and 3 have three each, so indices 1 and 4 are the last
    /// target of a stage.
    /// </summary>
    private static readonly string[] ShatterTargets = { "Stage 1/Target 1.1", "Stage 1/Target 1.2", "Stage 2/Target 2.1", "Stage 2/Target 2.2",
        "Stage 2/Target 2.3", "Stage 3/Target 3.1", "Stage 3/Target 3.2", "Stage 3/Target 3.3" };

    // Hits the Shatter targets in order (again when a defender took the ball), waiting out each stage change.
    private static void ClearShatter(string mode, int first)
    {
        for (int i = first; i < ShatterTargets.Length; i++)
        {
            // Each target gets at most three swipes, and only while it is still active.
            for (int tries = 0; tries < 3 && Find(mode + "/" + ShatterTargets[i]).activeInHierarchy; tries++)
            {
                Hit(mode + "/" + ShatterTargets[i]);
            }
            if (i == 1 || i == 4)
            {
                Play("wait 1");
            }
        }
    }

    private static void Hit(string target, float seconds = 0.2f)
    {
        // Swipes at the target with zero offsets over the given seconds; the 1.5 second wait lets
        // the throw land before the caller reads the HUD.
        SwipeAt(target, 0f, 0f, seconds);
        Play("wait 1.5");
    }

    [Fact]
    public void PrecisionSniperGivesThrowsBackForHitsAndEndsWhenOutOfThrows()
    {
        StartMode("PrecisionSniperButtonPressed");
        Assert.Equal("5", Text("Precision HUD/ThrowsLeft"));
        // Throws go from 5 to 6, so this hit returns more than it costs; the slower 0.4 second
        // swipe below keeps them at 6 and scores 40 instead of 44.
        Hit("Gameplay/Target");
        Assert.Equal("6", Text("Precision HUD/ThrowsLeft"));
        Assert.Equal("+44", Text("Precision HUD/Popup/Points"));
        Hit("Gameplay/Target", 0.4f);
        Assert.Equal("6", Text("Precision HUD/ThrowsLeft"));
        Assert.Equal("x2", Text("Precision HUD/ComboCounter/Combo"));
        Assert.Equal("+40", Text("Precision HUD/Popup/Points"));
        for (int i = 0; i < 5; i++)
        {
            Play(Miss, "wait 1.5");
        }
        Assert.Equal("1", Text("Precision HUD/ThrowsLeft"));

        // A bullseye with the last throw gives two back, and the match goes on.
        Hit("Gameplay/Target");
        Assert.Equal("2", Text("Precision HUD/ThrowsLeft"));
        Assert.Null(Find("GameOver"));
        // The final miss uses the last throw; the game-over screen then shows 127, which becomes
        // mode 1's high score.
        Play(Miss, "wait 1.5", Miss, "wait 2.5");
        Assert.Equal("00127", Text("GameOver/Value"));
        Assert.Equal(127, GameplayStatistics.MainStatistics.GetHighestScore(1));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ShatterClearsStagesOfFixedTargetsAgainstTheStopwatch()
    {
        StartMode("ShatterSniperButtonPressed");
        Assert.Equal("00", Text("Shatter HUD/Stopwatch"));
        Hit("Shatter Mode/" + ShatterTargets[0]);
        Assert.False(Find("Shatter Mode/" + ShatterTargets[2]).activeInHierarchy);
        ClearShatter("Shatter Mode", 1);
        Assert.InRange(int.Parse(Text("Shatter HUD/Stopwatch")), 10, 20);
        Play("wait 4");
        Assert.Equal("Shatter", Text("GameOver/GameOverTitle"));
        Assert.True(GameplayStatistics.MainStatistics.GetHighestScore(2) > 0);
    }

    [Fact]
    public void UltimateSniperRunsEachModeInTurnUnderOneStopwatch()
    {
        StartMode("UltimateSniperButtonPressed");
        Assert.NotNull(Find("HUD/Timer"));
        Hit("Gameplay/Target");
        // The total timer keeps counting while Precision Sniper starts next with a fresh 5 throws.
        Play("wait 48");
        Assert.Equal("5", Text("Precision HUD/ThrowsLeft"));
        Assert.Equal("050", Text("Ultimate HUD/TotalTime"));
        for (int i = 0; i < 5; i++)
        {
            Play(Miss, "wait 1.5");
        }
        Play("wait 2");
        Assert.Equal("00", Text("Shatter HUD/Stopwatch"));
        ClearShatter("Shatter", 0);
        Play("wait 6");
        Assert.Equal("Ultimate Sniper", Text("GameOver/GameOverTitle"));
        Assert.True(Find("GameOver/NewHighscore").activeSelf);
        int score = GameplayStatistics.MainStatistics.GetHighestScore(3);
        Assert.Equal(new[] { "PlayGameServices.submitScore example-highscores " + score }, EngineHost.Records.Where(record => record.Contains("submitScore")));
    }

    [Fact]
    public void UltimateSniperEndsAsAFailureWhenASubmodeFails()
    {
        StartMode("UltimateSniperButtonPressed");
        var sequence = (SequentialGameplayMode)Find("Gameplay").GetComponent<GameplayController>().GameplayMode;
        // Failing the first submode ends the whole sequence at game over, with no Precision HUD
        // shown and no match counted.
        sequence.Submodes[0].CommitGameplayCompletion(false);
        Play("wait 60");
        Assert.Equal("Ultimate Sniper", Text("GameOver/GameOverTitle"));
        Assert.Null(Find("Precision HUD"));
        Assert.Equal(0, GameplayStatistics.MainStatistics.NumberOfMatchesPlayed);
    }

    [Fact]
    public void AchievementsFollowMatchesAndCustomizationUnlocks()
    {
        StartMode("QuickSniperButtonPressed");
        Hit("Gameplay/Target");
        Hit("Gameplay/Target");
        Assert.Contains("achievement On a Roll: 20%", Program.Show());
        Assert.Contains("achievement Underhand: 8%", Program.Show());
        Play("wait 45");
        Assert.Contains("achievement Regular: 10%", Program.Show());

        // 200 coins buy an item in each of two categories, which completes Dressed Up.
        GameplayOptions.SharedOptions.CoinsEarned = 200f;
        Play("press GameOver MainMenuButtonPressed", "press MainMenu CustomizationButtonPressed", "press Customization NextItemButtonPressed",
            "press Customization UnlockButtonPressed", "press Customization NextCategoryButtonPressed", "press Customization NextItemButtonPressed",
            "press Customization UnlockButtonPressed");
        Assert.True(Recorded("Achievement completed: Dressed Up"));
        Assert.Contains("achievement Dressed Up: 100%", Program.Show());
    }
}
