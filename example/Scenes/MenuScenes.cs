/*
 * Builds the menu scenes in code. Each Build method makes one root object with its sprites, labels
 * and tweeners, then the controller that owns them and the coordinator that drives that
 * controller. AdBanner and PageIndicator are public helpers, and the game over screen reuses
 * AdBanner. The objects copied at runtime, the difficulty cell and the page dot, are made prefabs
 * before the controllers that take them are added.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The main menu, the mode intro, the lite intro and the loading screen. Buttons are pressed by
/// sending their bound message to the object named here (the command `press OBJECT METHOD`).
/// </summary>
public static class MenuScenes
{
    public static void BuildMainMenu()
    {
        GameObject menu = Make("MainMenu");
        // Each ModeButton call builds a complete button with its own tweeners.
        MainMenuUIController controller = menu.Add<MainMenuUIController>(
            "quickSniperButton", ModeButton("QuickSniperButton", menu.transform),
            "precisionSniperButton", ModeButton("PrecisionSniperButton", menu.transform),
            "shatterSniperButton", ModeButton("ShatterButton", menu.transform),
            "ultimateSniperButton", ModeButton("UltimateSniperButton", menu.transform));
        // These three sprites get no controller or message here.
        Sprite("PromoIcon", menu.transform);
        Sprite("AchievementButton", menu.transform);
        Sprite("CustomizationButton", menu.transform);
        // Choosing a mode leads to the ModeIntro scene; AdBanner makes its own top-level object.
        menu.Add<MainMenuUICoordinator>("playingScene", "ModeIntro", "customizationScene", "Customization",
            "controller", controller, "adBannerController", AdBanner());
    }

    private static ModeButtonController ModeButton(string name, Transform parent)
    {
        GameObject button = Make(name, parent);
        UISprite background = Sprite("DescriptionBackground", button.transform);
        UISprite play = Sprite("Play", button.transform);
        UILabel description = Label("Description", button.transform);
        // The description starts fully transparent; the fader added below works on it.
        description.color = new Color(1f, 1f, 1f, 0f);
        // Background, description and play share the same 0.25 s timing.
        Tweener(background, 0.25f);
        Fader(description, 0.25f);
        Tweener(play, 0.25f);
        return button.Add<ModeButtonController>("titleLabel", Label("Title", button.transform),
            "descriptionBackgroundSprite", background, "descriptionLabel", description, "playSprite", play);
    }

    // The house-ad banner: slides in after a delay and cross-fades its ads; tapped through its UIActions.
    public static AdBannerUIController AdBanner()
    {
        GameObject banner = Make("AdBanner");
        // Current and previous ad textures each get a 0.5 s fader for the cross-fade.
        UITexture current = Texture("CurrentAd", banner.transform);
        UITexture previous = Texture("PreviousAd", banner.transform);
        Fader(current, 0.5f);
        Fader(previous, 0.5f);
        Button("AdButton", banner.transform, banner, "AdBannerWasPressed");
        Button("DismissButton", banner.transform, banner, "DismissButtonWasPressed");
        // Shown 3 s after start, with ads switching every 5 s; the Panel starts at fill 0, and its
        // 0.5 s tween is the slide-in.
        return banner.Add<AdBannerUIController>("presentationDelay", 3f, "switchInterval", 5f,
            "presentationTweeners", new List<UITweener> { Tweener(Make("Panel", banner.transform).Add<UISprite>("m_FillAmount", 0f), 0.5f) },
            "currentAdTexture", current, "previousAdTexture", previous,
            "messagePlainText", Texture("MessageText", banner.transform, "Message Text"),
            "messageIcons", Texture("MessageIcons", banner.transform, "Message Icons"));
    }

    public static void BuildModeIntro()
    {
        GameObject intro = Make("ModeIntro");
        UISprite playSprite = Sprite("PlayButton", intro.transform);
        ModeIntroUIController controller = intro.Add<ModeIntroUIController>(
            "modeTitleLabel", Label("Title", intro.transform), "modeDescriptionLabel", Label("Description", intro.transform),
            "highScoreValueLabel", Label("HighScore", intro.transform), "coinTotalLabel", Label("Coins", intro.transform),
            "playButton", playSprite.gameObject.Add<UIImageButton>("target", playSprite), "unlockCoinCostLabel", Label("UnlockCost", intro.transform));
        // #,0 groups thousands with the current culture's separator, so 12345 coins show as 12,345
        // under en-US; going back leads to MainMenu.
        intro.Add<ModeIntroUICoordinator>("uiController", controller, "coinAmountTextFormat", "#,0",
            "lockedDifficultySpriteName", "Locked", "unlockedDifficultySpriteName", "Play", "previousSceneName", "MainMenu");

        // One cell per difficulty, slid so the selected one is centred, with a page dot each.
        GameObject cell = Make("Difficulty Cell");
        // Unselected cells are mid-grey, the selected one white.
        cell.Add<DifficultyTableCellController>("label", Label("Label", cell.transform), "defaultColor", new Color(0.5f, 0.5f, 0.5f, 1f), "selectedColor", Color.white);
        EngineHost.MakePrefab(cell);
        var difficultySprites = new List<UISprite>();
        // Two difficulty sprites, each starting transparent with a 0.3 s tweener.
        for (int i = 0; i < 2; i++)
        {
            UISprite sprite = Sprite("Difficulty" + i, intro.transform);
            sprite.color = new Color(1f, 1f, 1f, 0f);
            Tweener(sprite, 0.3f);
            difficultySprites.Add(sprite);
        }
        GameObject table = Make("DifficultyTable", intro.transform);
        // Cells are laid 200 units apart, and the table moves to its target over 0.3 s.
        table.Add<UIGrid>("cellWidth", 200f);
        table.Add<MovementController>("toTransform", Make("DifficultyTableTarget", intro.transform).transform, "movementDurationBase", 0.3f);
        table.Add<DifficultyTableController>("cellPrefab", cell.GetComponent<DifficultyTableCellController>(),
            "pageIndicator", PageIndicator(intro.transform), "difficultySprites", difficultySprites);
    }

    public static PageIndicatorController PageIndicator(Transform parent)
    {
        // The dot is built and made a prefab before the indicator that copies it; Off and On are
        // its two sprites.
        GameObject dot = Make("Dot");
        dot.Add<PageIndicatorDotController>("defaultSprite", Sprite("Off", dot.transform, "Dot"), "selectedSprite", Sprite("On", dot.transform, "Selected Dot"));
        EngineHost.MakePrefab(dot);
        GameObject indicator = Make("PageIndicator", parent);
        return indicator.Add<PageIndicatorController>("dotControllerPrefab", dot.GetComponent<PageIndicatorDotController>(),
            "grid", Make("Dots", indicator.transform).Add<UIGrid>("cellWidth", 20f));
    }

    // Starts loading the selected mode as soon as it wakes.
    public static void BuildLiteIntro()
    {
        Make("LiteIntro").Add<LiteIntroUICoordinator>();
    }

    public static void BuildLoading()
    {
        GameObject loading = Make("Loading");
        Texture("DefaultAd", loading.transform, "Default Ad");
        Button("AdButton", loading.transform, loading, "AdBannerWasPressed");
        // Up to three dots, with a 0.3 s animation delay.
        LoadingUIController controller = loading.Add<LoadingUIController>("loadingLabel", Label("LoadingLabel", loading.transform, "LOADING"),
            "loadingLabelAnimationDelay", 0.3f, "maxNumberOfDots", 3);
        loading.Add<LoadingUICoordinator>("uiController", controller);
    }
}
