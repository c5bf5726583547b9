using System.Collections.Generic;
using UnityEngine;
using static SceneKit;
using Rig = MatchScenes.Rig;

/// <summary>
/// The playing scenes of modes 1-3 on the shared rig: Precision Sniper (limited throws), Shatter (stages
/// of fixed targets against a stopwatch) and Ultimate Sniper (the other modes in turn under one stopwatch).
/// </summary>
public static class ModeScenes
{
    public static void BuildPrecisionSniper()
    {
        MatchScenes.BuildRig("Precision Sniper", PrecisionSniper);
    }

    public static void BuildShatter()
    {
        MatchScenes.BuildRig("Shatter", Shatter);
    }

    public static void BuildUltimateSniper()
    {
        MatchScenes.BuildRig("Ultimate Sniper", UltimateSniper);
    }

    // Five throws; the HUD shows the score and the throws left, with its pause button.
    private static GameplayMode PrecisionSniper(Rig rig)
    {
        PrecisionSniperGameplayMode mode = MatchScenes.TargetSequence<PrecisionSniperGameplayMode>(rig, "Precision Sniper", 1);
        mode.gameObject.Add<PrecisionSniperGameplayMode>("startingMaxNumberOfThrows", 5);
        GameObject hud = Make("Precision HUD", rig.Ui);
        Button("PauseButton", hud.transform, hud, "PauseGame");
        PrecisionSniperUIController controller = hud.Add<PrecisionSniperUIController>("scoreLabel", Label("Score", hud.transform),
            "throwsLeftLabel", Label("ThrowsLeft", hud.transform), "hudLabelController", MatchScenes.Popup<HudLabelController>(hud.transform),
            "comboCounterController", MatchScenes.ComboCounter(hud.transform));
        Make("Precision HUD Coordinator", rig.Ui).Add<PrecisionSniperUICoordinator>("gameplayMode", mode, "uiController", controller, "pauseMenuController", rig.PauseMenu);
        return mode;
    }

    // Three stages of fixed targets (two, three, three; the last with the defenders), a second apart; the stopwatch waits for gameplay.
    private static GameplayMode Shatter(Rig rig)
    {
        GameObject mode = Make("Shatter Mode", rig.Root);
        ComboMultiplierConfig combo = MatchScenes.Scoring(mode);
        var stages = new[] { new[] { -1.5f, 1.2f, 1.5f, 1.2f }, new[] { -2.4f, 0.8f, 0f, 2f, 2.4f, 0.8f }, new[] { -1.2f, 2f, 0f, 0.8f, 1.2f, 2f } };
        for (int i = 0; i < stages.Length; i++)
        {
            GameObject stage = Make("Stage " + (i + 1), mode.transform);
            var targets = new List<TargetController>();
            for (int j = 0; j < stages[i].Length; j += 2)
            {
                targets.Add(MatchScenes.Target("Target " + (i + 1) + "." + (j / 2 + 1), stage.transform, stages[i][j], stages[i][j + 1]));
            }
            stage.Add<ShatterGameplayStage>("targets", targets, "playerPositionConfigs", rig.PlayerPositions, "playerPositionDistanceFactor", 1f,
                "areDefendersActive", i == stages.Length - 1);
        }
        mode.Add<Timer>("timeScale", 0f);
        ShatterGameplayMode shatter = mode.Add<ShatterGameplayMode>("title", "Shatter", "configIndex", 2, "stageTransitionDelay", 1f, "comboMultiplierConfig", combo);
        GameObject hud = Make("Shatter HUD", rig.Ui);
        Button("PauseButton", hud.transform, hud, "PauseGame");
        ShatterModeUIController controller = hud.Add<ShatterModeUIController>("timerLabel", Label("Stopwatch", hud.transform), "scoreLabel", Label("Score", hud.transform),
            "hudLabelController", MatchScenes.Popup<ScoreHudLabelController>(hud.transform), "comboCounterController", MatchScenes.ComboCounter(hud.transform));
        Make("Shatter HUD Coordinator", rig.Ui).Add<ShatterModeUICoordinator>("gameplayMode", shatter, "uiController", controller, "pauseMenuController", rig.PauseMenu);
        return shatter;
    }

    // Quick Sniper, Precision Sniper and Shatter in turn, two seconds apart, each with its HUD; one stopwatch over them, shown as a plain number.
    private static GameplayMode UltimateSniper(Rig rig)
    {
        GameObject mode = Make("Ultimate Mode", rig.Root);
        var submodes = new List<GameplayMode> { MatchScenes.QuickSniper(rig), PrecisionSniper(rig), Shatter(rig) };
        foreach (GameplayMode submode in submodes)
        {
            submode.transform.parent = mode.transform;
            submode.gameObject.name = submode.Title;
        }
        mode.Add<Timer>("timeScale", 0f);
        SequentialGameplayMode ultimate = mode.Add<SequentialGameplayMode>("title", "Ultimate Sniper", "configIndex", 3, "submodes", submodes, "submodeSwitchDelay", 2f);
        GameObject hud = Make("Ultimate HUD", rig.Ui);
        Make("Ultimate HUD Coordinator", rig.Ui).Add<UltimateSniperUICoordinator>("gameplayMode", ultimate,
            "uiController", hud.Add<UltimateSniperUIController>("timerLabel", Label("TotalTime", hud.transform)));
        return ultimate;
    }
}
