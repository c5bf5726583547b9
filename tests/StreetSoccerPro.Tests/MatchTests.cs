/*
 * Plays whole Quick Sniper matches through scripted swipes, waits and button presses. Results are
 * read back from what the engine host records: scene names, label texts, actor states, logged
 * calls and errors. Balls, Count and Hits are helpers over EngineHost's object list and record
 * log. Hits spaces its swipes so that each throw lands and a fresh ball is in hand before the next
 * one. Most tests begin with StartMatch and end by asserting that no engine errors were logged, so
 * a failure elsewhere in the frame loop still fails the test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A Quick Sniper match played by swipes, from its set-up to its end.</summary>
public class MatchTests : EngineTest
{
    /// <summary>
    /// Thrown and held balls are instances named Ball(Clone), and this lists those still alive.
    /// </summary>
    private static IEnumerable<GameObject> Balls
    {
        get { return EngineHost.Objects.Where(ball => ball.name == "Ball(Clone)"); }
    }

    /// <summary>
    /// Counts the records that contain the given text, so repeated calls such as ad showings can be
    /// compared before and after a step.
    /// </summary>
    private static int Count(string part)
    {
        return EngineHost.Records.Count(record => record.Contains(part));
    }

    /// <summary>
    /// Each throw is followed by a 1.5 second wait. The throw test shows the ball leaving at 0.3
    /// seconds and a new one in the hand by about 1.1, so the next swipe finds a ball.
    /// </summary>
    private static void Hits(int number)
    {
        for (int i = 0; i < number; i++)
        {
            SwipeAt("Gameplay/Target");
            Play("wait 1.5");
        }
    }

    [Fact]
    public void TheInterstitialShowsAtGameOverAndOnceInTheMenuAfterTheMatch()
    {
        StartMatch();
        Play("wait 45");
        // Game over shows one interstitial and caches the next.
        Assert.Equal(1, Count("Internal_ShowInterstitial"));
        Assert.Equal(1, Count("Internal_CacheInterstitial"));

        Play("press GameOver MainMenuButtonPressed");
        Assert.Equal("MainMenu", Scene);
        // Going back to the menu shows the cached interstitial and caches again. The stored
        // display flag is cleared to 0, which is why loading MainMenu once more shows nothing
        // further.
        Assert.Equal(2, Count("Internal_ShowInterstitial"));
        Assert.Equal(2, Count("Internal_CacheInterstitial"));
        Assert.Equal(0, PlayerPrefs.GetInt("DISPLAY_INTERSTITIAL"));
        Play("load MainMenu");
        Assert.Equal(2, Count("Internal_ShowInterstitial"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheMatchOpensWithTheTitleCardAndTheStreetThenBeginsAfterTheIntro()
    {
        // This seed puts the rig at the street's second point of view.
        UnityEngine.Random.seed = 2;
        Boot();
        // Two presses commit the mode and Play starts it. 1.5 seconds into loading, both the mode
        // and street scenes are in and the fade is part way.
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed", "press ModeIntro PlayButtonPressed", "wait 1.5");
        Assert.Equal(new[] { "Quick Sniper", "Street_Low" }, EngineHost.LoadedScenes);
        Assert.Equal("QUICK SNIPER", Text("TitleCard/ModeTitle"));
        Assert.Equal("HIT AS MANY TARGETS AS YOU CAN BEFORE TIME RUNS OUT. A BULLSEYE ADDS TIME.", Text("TitleCard/ModeDescription"));
        Assert.InRange(Find("UI/Fade/Overlay").GetComponent<UISprite>().fillAmount, 0.1f, 0.9f);
        Transform view = Find("Points Of View/Crossing View").transform;
        // The gameplay rig takes the chosen view's position and rotation.
        Assert.Equal(view.position, Find("Gameplay").transform.position);
        Assert.Equal(view.rotation.eulerAngles, Find("Gameplay").transform.rotation.eulerAngles);
        // The HUD does not exist until the intro is over.
        Assert.Null(Find("HUD"));

        // Three more seconds end the intro. The title card is gone, the fade is fully open, the
        // timer shows 44 and the target is up.
        Play("wait 3");
        Assert.Null(Find("TitleCard"));
        Assert.Equal(0f, Find("UI/Fade/Overlay").GetComponent<UISprite>().fillAmount);
        Assert.Equal("44", Text("HUD/Timer"));
        Assert.True(Find("Gameplay/Target").activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AnUpwardSwipeThrowsTheBallAtTheAimAndALockedShotTypeIgnoresItsSwipe()
    {
        StartMatch();
        Vector3 target = Find("Gameplay/Target").transform.position;
        // An upward swipe at the target starts the loading animation and drops an aiming marker.
        SwipeAt("Gameplay/Target");
        Assert.Contains("playing Underhand Loading", Actor("Player"));
        Assert.NotNull(GameObject.Find("Aiming Marker(Clone)"));

        // By 0.3 seconds the camera has moved to the zoom point. The single ball has left the hand
        // with a velocity aimed at the target, to within a dot product of 0.999.
        Play("wait 0.3");
        Assert.Equal(Find("Gameplay/Player/Camera Zoom").transform.position, Find("Gameplay/Camera").transform.position);
        GameObject thrown = Assert.Single(Balls);
        Assert.Null(thrown.transform.parent);
        Assert.Contains("playing Underhand Shooting", Actor("Player"));
        Vector3 velocity = thrown.GetComponent<Rigidbody>().velocity;
        Assert.InRange(Vector3.Dot(velocity.normalized, (target - thrown.transform.position).normalized), 0.999f, 1f);
        Vector3 released = thrown.transform.position;

        Play("wait 0.4");
        // 0.4 seconds later the ball has flown over 5 units and the hand is still empty. After 0.4
        // more the hand holds a new ball.
        Assert.True(Vector3.Distance(released, thrown.transform.position) > 5f);
        Assert.Null(Find("Gameplay/Player/Hand/Ball(Clone)"));
        Play("wait 0.4");
        Assert.NotNull(Find("Gameplay/Player/Hand/Ball(Clone)"));
        Play("wait 3");
        // Comparing with null uses Unity's overloaded equality, so it is true once the thrown ball
        // has been destroyed. The one ball left is the new one in the hand.
        Assert.True(thrown == null);
        Assert.Single(Balls);

        // A downward swipe is the sidearm throw, which is locked until bought.
        int kicks = Count("Play Kick");
        // From (240,700) to (240,420) is a purely downward swipe.
        Play("wait 1", "swipe 240 700 240 420");
        Assert.Contains("playing Idle", Actor("Player"));
        Assert.Equal(kicks, Count("Play Kick"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AHitScoresWithAPopupCheersAndCountsStreaksAndTheThrowStyle()
    {
        StartMatch();
        Hits(1);
        Assert.Equal("00043", Text("HUD/Score"));
        Assert.Equal("+44", Text("HUD/Popup/Points"));
        Assert.True(Recorded("PlayOneShot Cheering"));

        // The second hit comes inside the combo window. The combo shows x2 and the popup +87,
        // taking the score from 43 to 130.
        Hits(1);
        Assert.Equal("x2", Text("HUD/ComboCounter/Combo"));
        Assert.Equal("+87", Text("HUD/Popup/Points"));
        Assert.Equal("00130", Text("HUD/Score"));
        GameplayStatistics statistics = GameplayStatistics.MainStatistics;
        // Both throws were underhand bullseyes, so both streaks and the Underhand throw count are
        // 2.
        Assert.Equal(new[] { 2, 2, 2 }, new[] { statistics.LongestTargetStreak, statistics.LongestBullseyeStreak, statistics.GetNumberOfThrows("Underhand") });
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void QuickSniperCountsDownAddsTimeForABullseyeClosesTheComboWindowAndEndsAtTimeOut()
    {
        StartMatch();
        // The timer reads 44 at the start and 41 after 2.5 seconds.
        Play("wait 2.5");
        Assert.Equal("41", Text("HUD/Timer"));
        // The hit spends 1.5 seconds, yet the timer still reads 41 because the bullseye added
        // time.
        Hits(1);
        Assert.Equal("41", Text("HUD/Timer"));

        Hits(1);
        Assert.Equal("x2", Text("HUD/ComboCounter/Combo"));
        // Four seconds without a hit run the combo window's fill down to 0.
        Play("wait 4");
        Assert.Equal(0f, Find("HUD/ComboCounter").GetComponent<UISprite>().fillAmount);

        // The combo starts over, and the third hit clears the first stage: the goalie comes on.
        Hits(1);
        // The popup reads +44 again, because the closed window set the multiplier back to 1.
        Assert.Equal("+44", Text("HUD/Popup/Points"));
        Assert.True(Find("Gameplay/Goalie").activeSelf);

        // Waiting out the seconds shown on the timer still leaves the HUD up. One more second
        // passes the timeout and replaces it with the game over screen, with the target hidden.
        Play("wait " + Text("HUD/Timer"));
        Assert.NotNull(Find("HUD"));
        Play("wait 1");
        Assert.Null(Find("HUD"));
        Assert.NotNull(Find("GameOver"));
        Assert.False(Find("Gameplay/Target").activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGoalieCoversTheTargetsNearSideDivesAfterTheThrowAndBlocksTheBall()
    {
        StartMatch();
        // Four hits put the goalie on the pitch at the right-hand station.
        Hits(4);
        Assert.Equal(Find("Gameplay/Goalie Right").transform.position, Find("Gameplay/Goalie").transform.position);

        // A throw at the side of the target he covers bounces off him and scores nothing.
        string score = Text("HUD/Score");
        SwipeAt("Gameplay/Target", 0f, 0f, 0.4f, -0.3f);
        Play("wait 0.4");
        // He dives with a right-side save whose height may be any of the three.
        Assert.Matches("playing Save (Low|Middle|High)_R_intro", Actor("Goalie"));
        Play("wait 0.6");
        // At least one ball moves back towards the player after meeting him.
        Assert.Contains(Balls, ball => ball.GetComponent<Rigidbody>().velocity.z < 0f);
        Play("wait 0.5");
        // The blocked throw leaves the score text unchanged.
        Assert.Equal(score, Text("HUD/Score"));

        // One at its centre gets past him.
        Hits(1);
        Assert.NotEqual(score, Text("HUD/Score"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void OnHardTheGoalieIsFasterAndHoldsHisSaveShorter()
    {
        Boot();
        // 100 coins are enough to buy Hard. The first Play press after Next buys it, and the
        // second starts the match.
        GameplayOptions.SharedOptions.CoinsEarned = 100f;
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed", "press ModeIntro NextDifficultyButtonPressed",
            "press ModeIntro PlayButtonPressed", "press ModeIntro PlayButtonPressed", "wait 5");
        Hits(4);
        SwipeAt("Gameplay/Target");
        // 1.7 seconds after the throw the goalie is already back to Idle, since on Hard the save
        // is held for a shorter time.
        Play("wait 1.7");
        Assert.Contains("playing Idle", Actor("Goalie"));
    }

    [Fact]
    public void ADefenderIsKnockedOutByABallBodyChecksThePlayerAndIsDodged()
    {
        StartMatch();
        // Six hits and a short wait bring the first defender out.
        Hits(6);
        Play("wait 1.1");
        // A swipe at the defender knocks him out with a ball. He plays Hit, and a second later
        // Actor reports nothing for him.
        SwipeAt("Gameplay/Defender", 1f);
        Play("wait 0.9");
        Assert.Contains("playing Hit", Actor("Defender"));
        Play("wait 1");
        Assert.Equal("", Actor("Defender"));

        // The next sortie waits out its delay, runs in and body-checks the player, who cannot throw while he is down.
        Play("wait 5.8");
        // The sortie runs on a fixed timing: idle after 5.8 seconds, running 1.2 seconds later,
        // and attacking 1.2 seconds after that, which puts the player into Hit.
        Assert.Contains("playing Idle", Actor("Defender"));
        Play("wait 1.2");
        Assert.Contains("playing Running", Actor("Defender"));
        Play("wait 1.2");
        Assert.Contains("playing Attack", Actor("Defender"));
        Assert.Contains("playing Hit", Actor("Player"));
        int kicks = Count("Play Kick");
        SwipeAt("Gameplay/Target");
        // An unchanged kick count shows the swipe was dropped.
        Assert.Equal(kicks, Count("Play Kick"));

        // The one after, the same way: a swipe away from the defender's side dodges him, and he runs off.
        Play("wait 5.4");
        Assert.Contains("playing Idle", Actor("Defender"));
        Play("wait 1.2");
        Assert.Contains("playing Running", Actor("Defender"));
        // From (400,300) to (100,300) is purely sideways and leftwards, so the player dodges left.
        Play("swipe 400 300 100 300");
        Assert.Contains("playing Dodge Left", Actor("Player"));
        Play("wait 1");
        Assert.DoesNotContain("playing Hit", Actor("Player"));
        // The dodged defender keeps running and leaves, and the player is never hit.
        Assert.Contains("off screen, playing Sprint", Actor("Defender"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheEndOfTheMatchCountsItKeepsTheHighscoreRewardsCoinsAndMedalsThenRetries()
    {
        StartMatch();
        Hits(4);
        // Waiting one second beyond the timer's reading ends the match.
        Play("wait " + (int.Parse(Text("HUD/Timer")) + 1));
        Assert.Equal("Quick Sniper", Text("GameOver/GameOverTitle"));
        // Four hits score 307. As the first score it is a new highscore, and it is submitted to
        // the leaderboard.
        Assert.Equal(new[] { "SCORE", "00307" }, new[] { Text("GameOver/Heading"), Text("GameOver/Value") });
        Assert.True(Find("GameOver/NewHighscore").activeSelf);
        Assert.True(Recorded("PlayGameServices.submitScore example-highscores 307"));
        GameplayStatistics statistics = GameplayStatistics.MainStatistics;
        // The statistics show one match played and 307 as the highest score of mode index 0.
        // Bronze and silver are earned but not gold, in line with the 30 coins the rule test gives
        // for reaching silver.
        Assert.Equal(new[] { 1, 307, 1, 1, 0 }, new[] { statistics.NumberOfMatchesPlayed, statistics.GetHighestScore(0),
            statistics.GetNumberOfMedalsEarned(GameplayPointChallengeConfig.MedalCategory.Bronze), statistics.GetNumberOfMedalsEarned(GameplayPointChallengeConfig.MedalCategory.Silver),
            statistics.GetNumberOfMedalsEarned(GameplayPointChallengeConfig.MedalCategory.Gold) });

        // The game over screen steps from score to coins earned to coins total every 3 seconds.
        Play("wait 3");
        Assert.Equal(new[] { "COINS EARNED", "30" }, new[] { Text("GameOver/Heading"), Text("GameOver/Value") });
        Play("wait 3");
        Assert.Equal(new[] { "COINS TOTAL", "30" }, new[] { Text("GameOver/Heading"), Text("GameOver/Value") });

        // Under the presented banner the buttons are ignored.
        Play("press GameOver RetryButtonPressed", "wait 1");
        // The Retry press under the banner did nothing, so the screen still shows the coin total.
        Assert.Equal("COINS TOTAL", Text("GameOver/Heading"));
        // Dismissing the banner lets Retry reload the mode. The reloaded mode shows the kept
        // highscore, and the coins stay at 30.
        Play("press DismissButton OnClick", "wait 1", "press GameOver RetryButtonPressed", "wait 5");
        Assert.Equal("Quick Sniper", Scene);
        Assert.Equal("00307", Text("HUD/HighScore"));
        Assert.Equal(30f, GameplayOptions.SharedOptions.CoinsEarned);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PauseStopsGameTimeFromTheButtonTheBackKeyAndFocusLossThenResumesRetriesOrLeaves()
    {
        StartMatch();
        // Half a second in, the timer reads 43, and the pause button holds it there through two
        // seconds.
        Play("wait 0.5", "press HUD PauseGame");
        Assert.Equal("PAUSED", Text("PauseMenu/Paused"));
        Play("wait 2");
        Assert.Equal("43", Text("HUD/Timer"));
        Play("press PauseMenu/ResumeButton OnClick", "wait 2");
        Assert.Null(Find("PauseMenu"));
        // After resuming, two seconds take it to 41.
        Assert.Equal("41", Text("HUD/Timer"));

        // The back key pauses the game the same way.
        Play("key Escape", "wait 2");
        Assert.NotNull(Find("PauseMenu"));
        Assert.Equal("41", Text("HUD/Timer"));
        // Losing focus right after resuming pauses the game again.
        Play("press PauseMenu/ResumeButton OnClick", "focus off", "focus on");
        Assert.NotNull(Find("PauseMenu"));

        // Retry reloads the scene, and 4.5 seconds later the new match's timer reads 43.
        Play("press PauseMenu/RetryButton OnClick", "wait 4.5");
        Assert.Equal("Quick Sniper", Scene);
        Assert.Equal("43", Text("HUD/Timer"));
        Play("press HUD PauseGame", "press PauseMenu/MainMenuButton OnClick");
        Assert.Equal("MainMenu", Scene);
        // Leaving from the pause menu restores the time scale to 1, so the menu does not run
        // frozen.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AHitCheersWithARandomClipLouderOnABullseye()
    {
        StartMatch();
        Hits(1);
        // A centred hit is a bullseye and plays clip 1 or 2 at volume 1.
        Assert.Matches("PlayOneShot Cheering [12] on Crowd at volume 1$", EngineHost.Records.Last(record => record.Contains("Cheering")));
        // This throw is aimed off centre for a plain hit, so its cheer plays at 0.6.
        SwipeAt("Gameplay/Target", 0f, 15f, 1f);
        Play("wait 1.5");
        Assert.Matches("PlayOneShot Cheering [12] on Crowd at volume 0.6$", EngineHost.Records.Last(record => record.Contains("Cheering")));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheMatchShowsTheEffectAndInterfaceHelpersAtWork()
    {
        Boot();
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed", "press ModeIntro PlayButtonPressed", "wait 1.5");
        Vector3 overlay = Find("UI/Fade/Overlay").transform.lossyScale;
        // The fade overlay's world scale keeps a width-to-height ratio of 0.6.
        Assert.Equal(0.6f, overlay.x / overlay.y, 3);
        float fill = Find("UI/Fade/Overlay").GetComponent<UISprite>().fillAmount;
        Play("wait 0.2");
        // 0.2 seconds later the fade has opened further.
        Assert.True(Find("UI/Fade/Overlay").GetComponent<UISprite>().fillAmount < fill);
        Assert.Contains("playing Idle", Actor("Player"));

        // The aiming marker's ring: a random heading, emission held for its first frame, then turning; gone once its particles die.
        Play("wait 2.5");
        ParticleSystem ring = null;
        bool emittingAtOnce = true;
        float heading = 0f;
        // The handler runs as the throw is recognised, before any frame has passed, so it captures
        // the ring in its first instant.
        Find("Gameplay/Input/Underhand Input").GetComponent<ShotInputController>().ThrowRecognized += args =>
        {
            ring = GameObject.Find("Aiming Marker(Clone)").transform.Find("Ring").GetComponent<ParticleSystem>();
            emittingAtOnce = ring.enableEmission;
            heading = ring.transform.eulerAngles.y;
        };
        SwipeAt("Gameplay/Target");
        // Emission is off at that instant and on once a frame has run.
        Assert.False(emittingAtOnce);
        Assert.True(ring.enableEmission);
        // A heading strictly between 1 and 359 degrees shows that the ring was turned away from
        // zero.
        Assert.InRange(heading, 1f, 359f);
        float turned = ring.transform.eulerAngles.y;
        Play("wait 0.5");
        // Half a second turns the ring by 20 degrees. Adding 360 and taking the remainder keeps
        // the difference positive when the angle wraps past 0.
        Assert.Equal(20f, (ring.transform.eulerAngles.y - turned + 360f) % 360f, 1);
        Assert.Contains("playing Underhand Shooting", Actor("Player"));
        Play("wait 1.5");
        // 1.5 seconds on, the marker has removed itself.
        Assert.Null(GameObject.Find("Aiming Marker(Clone)"));

        // The effect pack's camera script, in no scene: it orbits its centre at 30 degrees a second, keeping its radius, until switched off.
        GameObject orbiting = SceneKit.Make("Orbit Camera", null, 0f, 2f, -5f);
        // Starting at (0,2,-5) around the centre, the radius in the ground plane is 5. After 30
        // degrees x is -5 sin 30 = -2.5 and z is -5 cos 30 = -4.33, while y stays at 2.
        orbiting.Add<CFX_Demo_RotateCamera>().rotationCenter = SceneKit.Make("Orbit Centre").transform;
        Play("wait 1");
        Vector3 orbited = orbiting.transform.position;
        Assert.Equal(new[] { -2.5f, 2f, -4.33f }, new[] { orbited.x, orbited.y, orbited.z }.Select(value => (float)System.Math.Round(value, 2)));
        CFX_Demo_RotateCamera.rotating = false;
        Play("wait 1");
        // rotating is static, so it is switched back on at once. No frame runs in between, so the
        // position still equals the one before the pause.
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(orbited, orbiting.transform.position);
        Assert.Empty(EngineHost.Errors);
    }
}
