/*
 * Checks that the customization screen wraps through items and categories, buys, paints and places
 * its camera. It also checks that options, statistics and unlocks reload after the program quits
 * and starts again. Finally it checks that the chosen graphics quality sets shader detail and
 * picks the environment scene. Each test boots the program, acts through scripted presses, and
 * reads state from the shared singletons and engine assets.
 */
using UnityEngine;
using Xunit;

/// <summary>Customization, what survives a restart, and the graphics quality.</summary>
public class ProgressTests : EngineTest
{
    [Fact]
    public void CustomizationWrapsBuysPaintsAndSaves()
    {
        Boot();
        GameplayOptions.SharedOptions.CoinsEarned = 150f;
        Play("press MainMenu CustomizationButtonPressed", "wait 1");
        // The Street_Low environment scene is loaded alongside the Customization scene.
        Assert.Equal(new[] { "Customization", "Street_Low" }, EngineHost.LoadedScenes);
        Assert.Equal("Shirt", Text("Customization/Category"));
        Camera preview = Find("Preview").GetComponent<Camera>();
        // The render count is taken now so the test can show the preview was redrawn after
        // painting.
        int renders = preview.RenderCount;

        // Previous from the first item wraps to the last, locked one; buying it takes its cost.
        Play("press Customization PreviousItemButtonPressed", "wait 0.5");
        Assert.Equal("100", Text("Customization/LockedCost"));
        Play("press Customization UnlockButtonPressed", "press Colors/01 Cell OnClick", "wait 1");
        // 150 coins less the 100 cost leaves 50; the colour cell then paints the shared Shirt
        // material blue.
        Assert.Equal("50", Text("Customization/Coins"));
        Material shirt = EngineHost.Asset<Material>("Shirt");
        Assert.Equal("Striped Shirt", shirt.mainTexture.name);
        Assert.Equal(new Color(0f, 0f, 1f, 1f), shirt.color);
        Assert.True(preview.RenderCount > renders);
        // Each category has its own camera position: this one for Shirt, the one below for Shorts.
        Assert.Equal(new Vector3(0f, 1.4f, -2f), Find("Camera").transform.position);

        // The next category after the last wraps to the first; the other striped item is refused for want of coins.
        Play("press Customization NextCategoryButtonPressed", "wait 1");
        Assert.Equal("Shorts", Text("Customization/Category"));
        Assert.Equal(new Vector3(0f, 0.8f, -1.6f), Find("Camera").transform.position);
        Play("press Customization NextCategoryButtonPressed");
        Assert.Equal("Shirt", Text("Customization/Category"));
        // Goes back to Shorts and its next item; with 50 coins the unlock is refused, so the coins
        // stay at 50 and the cost stays shown.
        Play("press Customization PreviousCategoryButtonPressed", "press Customization NextItemButtonPressed", "press Customization UnlockButtonPressed");
        Assert.Equal("50", Text("Customization/Coins"));
        Assert.True(Find("Customization/LockedCost").activeSelf);

        // A shot type is bought by a message to the customization controller, as no screen sells one.
        GameplayOptions.SharedOptions.CoinsEarned = 250f;
        // Sidearm is bought with the 250 coins before returning to the main menu.
        Play("press Customization Controller UnlockShotType Sidearm", "press Customization MainMenuButtonPressed");
        Assert.Equal("MainMenu", Scene);
        Assert.True(CustomizationController.SharedController.IsShotTypeUnlocked("Sidearm"));
    }

    [Fact]
    public void OptionsStatisticsAndCustomizationSurviveARestart()
    {
        Boot();
        // The 450 coins must fall to 50 after the shirt and Sidearm purchases below, and that
        // balance must survive the restart.
        GameplayOptions.SharedOptions.CoinsEarned = 450f;
        GameplayStatistics statistics = GameplayStatistics.MainStatistics;
        statistics.SetHighestScore(2, 321);
        statistics.NumberOfMatchesPlayed = 4;
        statistics.LongestBullseyeStreak = 3;
        statistics.SetNumberOfMedalsEarned(GameplayPointChallengeConfig.MedalCategory.Gold, 2);
        statistics.SetNumberOfThrows("Underhand", 9);
        // Pressing Shatter Sniper twice and raising the difficulty once selects mode index 2 and
        // difficulty 1, the values checked after the restart.
        Play("press MainMenu ShatterSniperButtonPressed", "press MainMenu ShatterSniperButtonPressed", "press ModeIntro NextDifficultyButtonPressed",
            "press ModeIntro PlayButtonPressed", "load MainMenu", "press MainMenu CustomizationButtonPressed", "press Customization NextItemButtonPressed",
            "press Customization UnlockButtonPressed", "press Colors/01 Cell OnClick", "press Customization Controller UnlockShotType Sidearm");
        Program.Quit();

        // Clearing engine state and starting again from the same data folder means every value
        // checked below must come from what was saved on quit.
        EngineHost.Reset();
        Program.Start(DataFolder);
        EngineHost.Run(1f);
        GameplayOptions options = GameplayOptions.SharedOptions;
        Assert.Equal(new[] { 2, 1 }, new[] { options.SelectedModeIndex, options.SelectedDifficultyIndex });
        Assert.Equal(50f, options.CoinsEarned);
        Assert.True(options.CanPlayDifficulty(1));
        statistics = GameplayStatistics.MainStatistics;
        Assert.Equal(new[] { 321, 4, 3, 2, 9 }, new[] { statistics.GetHighestScore(2), statistics.NumberOfMatchesPlayed, statistics.LongestBullseyeStreak,
            statistics.GetNumberOfMedalsEarned(GameplayPointChallengeConfig.MedalCategory.Gold), statistics.GetNumberOfThrows("Underhand") });
        CustomizationController customization = CustomizationController.SharedController;
        Assert.True(customization.IsShotTypeUnlocked("Sidearm"));
        Assert.True(customization.Categories["Shirt"].Items["Striped Shirt"].Unlocked);
        // Striped Shorts was never bought, so only purchased items come back unlocked.
        Assert.False(customization.Categories["Shorts"].Items["Striped Shorts"].Unlocked);
        Assert.Equal("Striped Shirt", EngineHost.Asset<Material>("Shirt").mainTexture.name);
        Assert.Equal(new Color(0f, 0f, 1f, 1f), EngineHost.Asset<Material>("Shirt").color);
    }

    [Fact]
    public void TheChosenQualityReachesTheShadersAndTheEnvironmentScene()
    {
        Boot();
        Play("press MainMenu QuickSniperButtonPressed", "press MainMenu QuickSniperButtonPressed", "press ModeIntro PlayButtonPressed", "wait 2");
        Assert.Equal(new[] { "Quick Sniper", "Street_Low" }, EngineHost.LoadedScenes);
        // With quality level 0 both street shaders are capped at maximumLOD 200, and Street_Low is
        // the environment scene loaded.
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(200, EngineHost.Asset<Shader>("Street Diffuse").maximumLOD);
        Assert.Equal(200, EngineHost.Asset<Shader>("Street Unlit").maximumLOD);
    }
}
