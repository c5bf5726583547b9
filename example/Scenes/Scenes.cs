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
        EngineHost.RegisterScene("Precision Sniper", ModeScenes.BuildPrecisionSniper);
        EngineHost.RegisterScene("Shatter", ModeScenes.BuildShatter);
        EngineHost.RegisterScene("Ultimate Sniper", ModeScenes.BuildUltimateSniper);
    }

    // The first scene: the app controller outlives it and opens the main menu.
    private static void BuildBoot()
    {
        SceneKit.Make("App").Add<AppController>("NextSceneName", "MainMenu");
    }
}
