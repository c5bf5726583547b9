/*
 * Drives the app from boot through the main menu, mode intro, loading screens and banner ads. It
 * checks the calls made to sign-in, ads, analytics and the native toolkit by the text the engine
 * host records. Each test calls Boot, then feeds presses, keys, waits and native messages through
 * Play, reading scene names, label texts and sprite fills. EngineHost.Reset between two boots lets
 * one test compare a signed-in run with a failed sign-in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boot, the menus, the intro and loading screens, analytics and native callbacks.</summary>
public class MenuTests : EngineTest
{
    [Fact]
    public void BootSignsInStartsAdsAndFlurryThenOpensTheMainMenu()
    {
        Boot();

        // Each part must appear somewhere in the records, and the part is also the failure
        // message, so a missing call is named.
        string[] expected = { "PlayGameServices.init", "PlayGameServices.authenticate succeeded", "Internal_Init", "Internal_Register", "Internal_Start", "startSession" };
        Assert.All(expected, part => Assert.True(Recorded(part), part));
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Equal("MainMenu", Scene);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AModeButtonExpandsOnTheFirstPressAndCommitsOnTheSecond()
    {
        Boot();
        Assert.Equal(new[] { "Quick Sniper", "Precision Sniper", "Shatter", "Ultimate Sniper" },
            new[] { "QuickSniperButton", "PrecisionSniperButton", "ShatterButton", "UltimateSniperButton" }.Select(button => Text(button + "/Title")));
        // No description is shown while every mode button is collapsed.
        Assert.DoesNotContain("Description:", Program.Show());

        // The first press only expands its button. The scene stays, this button's description
        // fills while the others stay at 0, and exactly one description is listed.
        Play("press MainMenu PrecisionSniperButtonPressed", "wait 0.5");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1f, Find("PrecisionSniperButton/DescriptionBackground").GetComponent<UISprite>().fillAmount);
        Assert.Equal(0f, Find("QuickSniperButton/DescriptionBackground").GetComponent<UISprite>().fillAmount);
        Assert.Equal(new[] { "Description: \"Make every ball count\"" }, Program.Show().Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("Description:")));

        // A second press on the same expanded button commits it and opens the intro with index 1
        // for Precision Sniper.
        Play("press MainMenu PrecisionSniperButtonPressed");
        Assert.Equal("ModeIntro", Scene);
        Assert.Equal(1, GameplayOptions.SharedOptions.SelectedModeIndex);
    }

    [Fact]
    public void LeaderboardsShowWhenSignedInAndAnAlertOtherwise()
    {
        Boot();
        Play("press MainMenu AchievementButtonPressed");
        Assert.True(Recorded("PlayGameServices.showLeaderboards"));

        // Reset clears the first boot's records and state, so the next boot runs with sign-in
        // failing.
        EngineHost.Reset();
        PlayGameServices.AuthenticationFails = true;
        Boot();
        Play("press MainMenu AchievementButtonPressed");
        // When not signed in, the button shows the sign-in alert instead of the leaderboards.
        Assert.False(Recorded("showLeaderboards"));
        Assert.True(Recorded("Oops! Login with your Google+ credentials"));
    }

    [Fact]
    public void TheBackKeyAsksAndOnlyYesQuits()
    {
        Boot();
        // Button index 0 of the confirmation alert keeps the app running, and index 1 quits it.
        Play("key Escape", "native NativeToolkit alertViewClickedButtonAtIndex 0");
        Assert.True(Recorded("Are you sure?"));
        Assert.False(EngineHost.QuitRequested);

        Play("key Escape", "native NativeToolkit alertViewClickedButtonAtIndex 1");
        Assert.True(EngineHost.QuitRequested);
        Assert.True(Recorded("Application.Quit"));
    }

    [Fact]
    public void ThePromoIconOpensTheAndroidPromoUrl()
    {
        Boot();
        // The press opens the Android promo address and logs an analytics event.
        Play("press MainMenu DefaultPromoAppIconWasPressed");
        Assert.True(Recorded("OpenURL https://example.com/promo/android"));
        Assert.True(Recorded("logEvent(\"Promo Button Pressed\")"));
    }

    [Fact]
    public void TheBannerPresentsRotatesOpensAndBlocksTheMenuWhileUp()
    {
        Boot();
        // The banner starts closed and is fully shown after three seconds.
        Assert.Equal(0f, Find("AdBanner/Panel").GetComponent<UISprite>().fillAmount);
        Play("wait 3");
        Assert.Equal(1f, Find("AdBanner/Panel").GetComponent<UISprite>().fillAmount);

        // While the banner is up, a committed mode press loads nothing.
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed");
        // While the banner is up the commit is refused and the menu stays. The later single press
        // still commits, so the button was left expanded.
        Assert.Equal("MainMenu", Scene);

        Play("wait 5");
        // Five more seconds rotate the banner to the second ad, whose button opens that ad's
        // address.
        Assert.Contains("CurrentAd: texture Ad 2", Program.Show());
        Play("press AdButton OnClick");
        Assert.True(Recorded("OpenURL https://example.com/ads/2"));

        Play("press DismissButton OnClick", "wait 1");
        // Dismissing closes the panel within a second.
        Assert.Equal(0f, Find("AdBanner/Panel").GetComponent<UISprite>().fillAmount);
        Play("press MainMenu QuickSniperButtonPressed");
        Assert.Equal("ModeIntro", Scene);
    }

    [Fact]
    public void TheIntroStepsThroughDifficultiesBuysTheNextOneAndLoadsTheMode()
    {
        Boot();
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed", "wait 0.5");
        Assert.Equal("Quick Sniper", Text("ModeIntro/Title"));
        Assert.Equal("00000", Text("ModeIntro/HighScore"));

        // Two Next presses leave the index at 1, so it stops at the last of the two difficulties.
        Play("press ModeIntro NextDifficultyButtonPressed", "press ModeIntro NextDifficultyButtonPressed");
        Assert.Equal(1, GameplayOptions.SharedOptions.SelectedDifficultyIndex);
        Assert.Equal("100", Text("ModeIntro/UnlockCost"));

        // Without coins the locked difficulty is refused.
        Play("press ModeIntro PlayButtonPressed", "wait 2");
        Assert.Equal("ModeIntro", Scene);
        // The refused play leaves the button showing the Locked sprite.
        Assert.Equal("Locked", Find("ModeIntro/PlayButton").GetComponent<UISprite>().spriteName);

        // With 150 coins the press buys the difficulty for its cost of 100, leaving 50, and the
        // cost label is hidden.
        GameplayOptions.SharedOptions.CoinsEarned = 150f;
        Play("press ModeIntro PlayButtonPressed");
        Assert.Equal("50", Text("ModeIntro/Coins"));
        Assert.False(Find("ModeIntro").transform.Find("UnlockCost").gameObject.activeSelf);

        // The next press starts the mode through the loading scene, which hands over a second
        // later.
        Play("press ModeIntro PlayButtonPressed", "wait 0.3");
        Assert.Equal("Loading", Scene);
        Play("wait 1");
        Assert.Equal("Quick Sniper", Scene);
    }

    [Fact]
    public void IntroBackReturnsToTheMainMenu()
    {
        Boot();
        Play("load ModeIntro", "press ModeIntro BackButtonPressed");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TheLiteIntroLoadsTheLoadingScreenThenThePlayingScene()
    {
        Boot();
        // The loading label gains a dot every 0.3 seconds.
        Play("load LiteIntro", "wait 0.3");
        Assert.Equal("Loading", Scene);
        Play("wait 0.3");
        Assert.Equal("LOADING.", Text("Loading/LoadingLabel"));
        Play("wait 0.3");
        Assert.Equal("LOADING..", Text("Loading/LoadingLabel"));
        // The loading screen's ad button opens the default ad address.
        Play("press AdButton OnClick");
        Assert.True(Recorded("OpenURL https://example.com/ads/default"));
        Play("wait 0.5");
        Assert.Equal("Quick Sniper", Scene);
    }

    [Fact]
    public void AnalyticsGoThroughFlurryAndTheUserEventKeepsOnlyTheGivenFields()
    {
        Boot();
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed");
        Assert.True(Recorded("FlurryToolkit.logEvent(\"Starting QuickSniper Match\")"));

        // The first call queues a single item with only gender, as 'F', and friend_count, as the
        // string "0". The second call, with Unknown and nulls, adds no item at all.
        new GA_User().NewUser(GA_User.Gender.Female, 0, 0);
        new GA_User().NewUser(GA_User.Gender.Unknown, null, null);
        KeyValuePair<GA_Submit.CategoryType, System.Collections.Hashtable> item = Assert.Single(GA_Queue.Items);
        Assert.Equal(GA_Submit.CategoryType.GA_User, item.Key);
        Assert.Equal(new object[] { 'F', "0" }, new[] { "gender", "friend_count" }.Select(field => item.Value[field]));
        Assert.Equal(2, item.Value.Count);
    }

    [Fact]
    public void NativeMessagesRaiseTheManagersEvents()
    {
        Boot();
        NativeToolkitManager manager = NativeToolkitManager.SharedManager;
        var raised = new List<string>();
        manager.AppWillResignActive += () => raised.Add("resign");
        manager.AppDidBecomeActive += () => raised.Add("active");
        manager.DownloadViewCancelled += () => raised.Add("cancelled");
        manager.AlertButtonClicked += index => raised.Add("button " + index);

        // Each native message, sent by name with one argument, raises the matching managed event
        // in the order sent. The alert index 2 is passed through unchanged.
        Play("native NativeToolkit applicationWillResignActive x", "native NativeToolkit applicationDidBecomeActive x",
            "native NativeToolkit downloadViewCancelled x", "native NativeToolkit alertViewClickedButtonAtIndex 2");
        Assert.Equal(new[] { "resign", "active", "cancelled", "button 2" }, raised);
    }
}
