/*
 * Checks scoring and input rules one at a time, using components made with SceneKit or taken from
 * a loaded Quick Sniper scene, and drives time and input through Play scripts. Tests that need the
 * mode's configured objects call Program.Start on DataFolder and load the scene first. The other
 * tests build bare components with no mode behind them. Each test puts its inputs just either side
 * of a rule's boundary, such as a swipe exactly twice as wide as it is tall or a contact at a
 * quarter of the radius.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Medal = GameplayPointChallengeConfig.MedalCategory;

/// <summary>The rules a match rests on: streaks, combos, challenges, achievements, swipes, throws, targets and the difficulty table.</summary>
public class MatchRuleTests : EngineTest
{
    [Fact]
    public void StreaksGrowWithHitsAPlainHitBreaksTheBullseyeStreakAndAMissBreaksBoth()
    {
        // This is a bare score controller with no mode loaded. Three throw-and-hit pairs with
        // bullseye true, true, false give a target streak of 3, and the plain third hit resets the
        // bullseye streak from 2 to 0.
        ScoreController score = SceneKit.Make("Score").Add<ScoreController>();
        foreach (bool bullseye in new[] { true, true, false })
        {
            score.AddThrow();
            score.AddHit(bullseye);
        }
        Assert.Equal(new[] { 3, 0 }, new[] { score.CurrentTargetStreak, score.CurrentBullseyeStreak });

        // A throw while the last one still waits for its hit was a miss.
        score.AddThrow();
        // Both current streaks drop to 0 here, yet the longest values kept in the statistics stay
        // at 3 and 2, as checked below.
        score.AddThrow();
        Assert.Equal(new[] { 0, 0 }, new[] { score.CurrentTargetStreak, score.CurrentBullseyeStreak });
        score.AddHit(true);
        Assert.Equal(new[] { 1, 1 }, new[] { score.CurrentTargetStreak, score.CurrentBullseyeStreak });
        // MainStatistics keeps the best runs: 3 hits in a row, and the 2 bullseyes before the
        // plain hit rather than the later run of 1.
        GameplayStatistics statistics = GameplayStatistics.MainStatistics;
        Assert.Equal(new[] { 3, 2 }, new[] { statistics.LongestTargetStreak, statistics.LongestBullseyeStreak });
    }

    [Fact]
    public void TheComboMultiplierStepsAtEachEntryAndStaysAtTheLastOne()
    {
        Program.Start(DataFolder);
        Play("load Quick Sniper");
        ComboCounter combo = Find("Gameplay").GetComponent<ComboCounter>();
        // Before a multiplier config is assigned, any hit count gives 1.
        Assert.Equal(1f, combo.GetMultiplier(5));

        combo.MultiplierConfig = Find("Gameplay/Mode").GetComponent<ComboMultiplierConfig>();
        // By the expected values, the multiplier is 1 for 0 or 1 hits, 2 from 2 hits, 3 from 4 and
        // 4 from 7. Counts of 10 and 11 therefore stay at the last step, 4.
        Assert.Equal(new[] { 1f, 1f, 2f, 2f, 3f, 3f, 4f, 4f, 4f }, new[] { 0, 1, 2, 3, 4, 6, 7, 10, 11 }.Select(combo.GetMultiplier));
        int ended = 0;
        // The handler keeps the hit count of the sequence that has just ended.
        combo.SequenceEnded += (sender, args) => ended = args.NumberOfHits;
        combo.AddHit();
        combo.AddHit();
        combo.AddHit();
        // Ending after three hits reports 3 and resets the current multiplier to 1. It keeps the
        // highest multiplier reached, which for 3 hits is 2.
        combo.EndSequence();
        Assert.Equal(3, ended);
        Assert.Equal(new[] { 1f, 2f }, new[] { combo.Multiplier, combo.HighestMultiplier });
    }

    [Fact]
    public void TheHighestChallengeReachedAwardsItsMedalsAndTheCoinsUpToItTimesTheDifficulty()
    {
        Program.Start(DataFolder);
        Play("load Quick Sniper");
        GameplayController gameplay = Find("Gameplay").GetComponent<GameplayController>();
        PointChallengeController challenges = gameplay.PointChallengeController;
        var entry = new ScoreComponentEntry();
        // This entry is the only scored component added, so its Total is the score the challenges
        // judge.
        ScoreComponent points = SceneKit.Make("Points").Add<ScoreComponent>();
        points.Entries.Add(entry);
        gameplay.ScoreController.Components.Add(points);
        int beaten = 0;
        challenges.ChallengeBeaten += controller => beaten++;
        GameplayOptions options = GameplayOptions.SharedOptions;

        // 99.9 is below every challenge, so nothing is beaten.
        entry.Total.BaseValue = 99.9f;
        challenges.GameplayModeGameplayEnded(gameplay.GameplayMode);
        Assert.Equal(0, beaten);

        // 250 reaches as far as the silver challenge, and on the default difficulty it adds 30
        // coins to CoinsEarned.
        entry.Total.BaseValue = 250f;
        challenges.GameplayModeGameplayEnded(gameplay.GameplayMode);
        Assert.Equal(Medal.Silver, challenges.LatestBeatenPointChallenge.Medal);
        Assert.Equal(30f, options.CoinsEarned);

        // With difficulty index 1, a score of 5000 earns a reward of 200 for this call, so the
        // running total rises from 30 to 230. The beaten count rises by one for each ended match
        // that reached a challenge.
        options.SelectedDifficultyIndex = 1;
        entry.Total.BaseValue = 5000f;
        challenges.GameplayModeGameplayEnded(gameplay.GameplayMode);
        Assert.Equal(new[] { 2, 200, 230 }, new[] { beaten, (int)challenges.LatestCoinReward, (int)options.CoinsEarned });
        GameplayStatistics statistics = GameplayStatistics.MainStatistics;
        // Every challenge up to the highest one reached awards its medal. Bronze and silver
        // therefore come from both matches, while gold and baller come only from the second.
        Assert.Equal(new[] { 2, 2, 1, 1 }, new[] { Medal.Bronze, Medal.Silver, Medal.Gold, Medal.Baller }.Select(statistics.GetNumberOfMedalsEarned));
    }

    [Fact]
    public void AnAchievementCompletesOnceAndOnlyWhileAMatchIsPlayed()
    {
        StartMatch();
        AchievementCenter center = AchievementCenter.DefaultCenter;
        // Completion raises AchievementCompleted with the config's title, here On a Roll for the
        // Target Streak key.
        AchievementController streak = center.Achievements["Target Streak"];
        var completed = new List<string>();
        center.AchievementCompleted += achievement => completed.Add(achievement.Config.Title);
        // 0.5 leaves the achievement unfinished and the first 1 completes it. The repeated 1 and
        // the 1.5 raise no second event, and the stored progress stays capped at 1.
        foreach (float progress in new[] { 0.5f, 1f, 1f, 1.5f })
        {
            streak.Progress = progress;
        }
        Assert.Equal(new[] { "On a Roll" }, completed);
        Assert.Equal(1f, streak.Progress);

        // Once the match is over, nothing is running.
        Play("wait 45");
        // Dropping to 0 and rising to 1 again after the match has ended completes nothing new, so
        // the list still holds a single title.
        streak.Progress = 0f;
        streak.Progress = 1f;
        Assert.Single(completed);
    }

    [Fact]
    public void ASwipeIsVerticalUnlessItsSidewaysPartIsMoreThanTwiceAndATieGoesUp()
    {
        StartMatch();
        // From (100,300) to (310,400) the swipe moves 210 sideways against 100 vertically. That is
        // more than twice, so the player dodges right.
        Play("swipe 100 300 310 400");
        Assert.Contains("playing Dodge Right", Actor("Player"));
        // The wait lets the dodge finish. A swipe of 200 sideways against 100 is exactly twice,
        // and a tie counts as vertical, so the player loads an underhand throw.
        Play("wait 1.6", "swipe 100 300 300 400");
        Assert.Contains("playing Underhand Loading", Actor("Player"));
        // Moving back by 210 and 100 is again more than twice, now leftwards, so the dodge goes
        // left.
        Play("wait 1", "swipe 400 400 190 300");
        Assert.Contains("playing Dodge Left", Actor("Player"));
    }

    [Fact]
    public void TheThrowImpulseIsClampedAndScaledByTheRootOfItsShareOfTheMaximum()
    {
        // The ball sits at height 1, level with the aim point (0,1,10), so the throw runs straight
        // along z.
        BallController ball = SceneKit.Make("Ball", null, 0f, 1f, 0f).Add<BallController>();
        System.Func<float, float, Vector3, Vector3> impulse = (velocity, length, offset) => new ClampedThrowInputCalculator(new Vector3(0f, 1f, 10f), offset, velocity, length)
            { MinImpulseMagnitude = 16f, MaxImpulseMagnitude = 100f }.GetImpulse(ball);
        // By the expected values, the magnitude is clamped to 16..100 and the impulse is 100 times
        // the root of its share of 100. A result of 50 therefore means a share of a quarter.
        Assert.Equal(new Vector3(0f, 0f, 50f), impulse(20f, 5f, Vector3.zero));
        // A speed of 1 is raised to the minimum of 16, a share of 0.16 whose root is 0.4, giving
        // 40.
        Assert.Equal(new Vector3(0f, 0f, 40f), impulse(1f, 0f, Vector3.zero));
        // 300 clamps to 100, a share of 1, so the impulse is the full 100.
        Assert.Equal(new Vector3(0f, 0f, 100f), impulse(300f, 0f, Vector3.zero));
        // With an upward offset the result gains a y part of the same size as the forward one.
        Assert.Equal(new Vector3(0f, 100f, 100f), impulse(60f, 40f, Vector3.up));
    }

    [Fact]
    public void ATargetCountsOneHitPerBallABullseyeWithinAQuarterOfItsRadiusAndPointsByTheContactsShareOfIt()
    {
        Program.Start(DataFolder);
        Play("load Quick Sniper");
        TargetController target = Find("Gameplay/Target").GetComponent<TargetController>();
        target.gameObject.SetActive(true);
        var hits = new List<bool>();
        target.CollidedWithBall += (sender, args) => hits.Add(args.Bullseye);
        Vector3 centre = target.transform.position;
        BallController first = SceneKit.Make("First").Add<BallController>();
        BallController second = SceneKit.Make("Second").Add<BallController>();
        // The contact is measured in the target's face: how far in front of it the ball is does not count.
        first.transform.position = centre + new Vector3(0.12f, 0f, -0.3f);
        // The first ball sits 0.12 from the centre across the face and the second sits 0.13. The
        // points below imply a radius of 0.5, so a quarter of it is 0.125 and only the first ball
        // is a bullseye.
        second.transform.position = centre + new Vector3(0f, 0.13f, 0f);

        target.CollideWithBall(null, first);
        target.gameObject.SetActive(true);
        // The target is re-activated first, so refusing this repeat rests on the first ball having
        // hit already.
        target.CollideWithBall(null, first);
        target.CollideWithBall(null, second);
        // A third, unplaced ball adds nothing, since the list ends with only the two hits.
        target.CollideWithBall(null, SceneKit.Make("Third").Add<BallController>());
        Assert.Equal(new[] { true, false }, hits);

        // Its linear points fall from 25 at the centre to 5 at the rim of its radius.
        var points = Find("Gameplay/Mode").GetComponent<StreetSoccerPro.Gameplay.TargetSequence.TargetSequenceScoreComponent>();
        // Points fall linearly from 25 to 5 over a radius of 0.5. An offset of 0.25 is halfway, so
        // 25 - 20 * 0.5 = 15, and 0.5 is the rim, giving 5.
        Assert.Equal(new[] { 15f, 5f }, new[] { 0.25f, 0.5f }.Select(offset =>
            points.AddEntry(new TargetEventArgs(target, null, false, centre + new Vector3(0f, offset, 0f))).Total.CompositeValue));
    }

    [Fact]
    public void TheDifficultyTableFollowsTheOptionsStylesTheSelectedCellAndSlidesToIt()
    {
        Boot();
        // The first press expands the Quick Sniper button, and the second opens the mode intro
        // with its difficulty table.
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed", "wait 0.5");
        DifficultyTableController table = Find("ModeIntro/DifficultyTable").GetComponent<DifficultyTableController>();
        Assert.Equal(new[] { "Easy", "Hard" }, new[] { "00 Cell", "01 Cell" }.Select(cell => Text("ModeIntro/DifficultyTable/" + cell + "/Label")));
        // Going to index 1 and back to 0 checks the slide, the outline and the indicator in both
        // directions.
        foreach (int index in new[] { 1, 0 })
        {
            Play("press ModeIntro " + (index == 1 ? "Next" : "Previous") + "DifficultyButtonPressed", "wait 0.5");
            Assert.Equal(index, table.SelectedIndex);
            // Each step slides the table 200 to the left: 0 at Easy and -200 at Hard.
            Assert.Equal(index * -200f, table.transform.localPosition.x);
            // Only the selected cell's label carries the outline effect.
            Assert.Equal(new[] { index == 0, index == 1 }, new[] { "00 Cell", "01 Cell" }.Select(cell =>
                Find("ModeIntro/DifficultyTable/" + cell + "/Label").GetComponent<UILabel>().effectStyle == UILabel.Effect.Outline));
            Assert.Equal(1f, Find("ModeIntro/Difficulty" + index).GetComponent<UISprite>().color.a);
        }
    }
}
