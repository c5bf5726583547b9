using UnityEngine;

/// <summary>
/// The scenes of the build, by the names the scripts and the prefab data load them with.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Boot", BuildBoot);
        EngineHost.RegisterScene("MainMenu", MenuScenes.BuildMainMenu);
        EngineHost.RegisterScene("ModeIntro", MenuScenes.BuildModeIntro);
        EngineHost.RegisterScene("LiteIntro", MenuScenes.BuildLiteIntro);
        EngineHost.RegisterScene("Loading", MenuScenes.BuildLoading);
        EngineHost.RegisterScene("Customization", CustomizationScene.Build);
        EngineHost.RegisterScene("Quick Sniper", MatchScenes.BuildQuickSniper);
        foreach (string quality in MatchScenes.QualitySuffixes)
        {
            EngineHost.RegisterScene("Street" + quality, MatchScenes.BuildStreet);
        }
        foreach (string playingScene in new[] { "Precision Sniper", "Shatter", "Ultimate Sniper" })
        {
            EngineHost.RegisterScene(playingScene, () => SceneKit.Label("Placeholder", null, playingScene));
        }
    }

    // The first scene: the app controller outlives it and opens the main menu.
    private static void BuildBoot()
    {
        SceneKit.Make("App").Add<AppController>("NextSceneName", "MainMenu");
    }
}
