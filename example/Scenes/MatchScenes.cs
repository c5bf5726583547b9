/*
 * Builds the gameplay scenes in code. BuildRig makes the objects every mode shares, then calls a
 * mode builder such as QuickSniper, which adds the target sequence, stages, scoring and HUD into
 * the rig and returns the mode for the gameplay controller. The Rig carries what a mode builder
 * needs: the controller, the two roots, the pause menu made by Screens and the player position
 * configs, so the mode must be built after Screens. Components get their fields from name/value
 * pairs. Objects copied at runtime, the ball and the aiming marker, are made prefabs. Model
 * records every clip name in a static set that ScreenPositions later reads to report what each
 * actor plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StreetSoccerPro.Gameplay.TargetSequence;
using UnityEngine;
using static SceneKit;
using Anchor = TargetAnchor.HorizontalAnchorCategory;

/// <summary>
/// The playing scenes: one rig every mode shares (gameplay controller, player, camera, pitch, goalie,
/// defender, title card, fade, pause and game over screens, environment loader), the target sequence
/// of the sniper modes, the Quick Sniper HUD, and the street environment. In the rig the player
/// stands at the origin facing +z, the goal line is 13 m ahead and the targets 12.5 m.
/// </summary>
public static class MatchScenes
{
    /// <summary>
    /// Order matters: QualitySettings pairs the suffix at index i with the i-th quality level and
    /// settings index i, so this array must stay three long and ordered Low, Medium, High.
    /// </summary>
    public static readonly string[] QualitySuffixes = { "_Low", "_Medium", "_High" };
    /// <summary>
    /// Grows with every Model call and is never cleared, so it holds the clip names of every scene
    /// built in this process; shared names such as Idle and Hit are stored once.
    /// </summary>
    private static readonly HashSet<string> clipNames = new HashSet<string>();

    /// <summary>What a mode's own parts need of the rig.</summary>
    public class Rig
    {
        /// <summary>
        /// Set in BuildRig before Screens runs, because every screen coordinator takes it.
        /// </summary>
        public GameplayController Gameplay;
        public Transform Root;
        public Transform Ui;
        /// <summary>
        /// Filled by Screens and read by QuickSniper for its HUD coordinator, so it is null until
        /// Screens has run.
        /// </summary>
        public PauseMenuController PauseMenu;
        /// <summary>
        /// One config per anchor in the order Left, Center, Right; every target sequence stage
        /// receives this same list.
        /// </summary>
        public List<PlayerPositionConfig> PlayerPositions;
    }

    public static void BuildQuickSniper()
    {
        // QuickSniper is passed in as the mode builder; BuildRig calls it only after the shared
        // objects exist.
        BuildRig("Quick Sniper", QuickSniper);
    }

    /// <summary>The shared rig; modeParts builds the mode (and its HUD) into the rig and returns it.</summary>
    public static Rig BuildRig(string sceneName, Func<Rig, GameplayMode> modeParts)
    {
        GameObject root = Make("Gameplay");
        // UI is a separate top-level object, not a child of Gameplay.
        var rig = new Rig { Root = root.transform, Ui = Make("UI").transform };
        // Marks the goal line at z 13; only the player's position controller is given it.
        Transform goalpost = Make("Goalpost", root.transform, 0f, 0f, 13f).transform;
        // A box 1 m thick centred at y -0.5 puts the ground's top at y 0, and being 44 m deep
        // around z 6 it spans z -16 to 28, past the backdrop.
        Make("Ground", root.transform, 0f, -0.5f, 6f).Add<BoxCollider>("m_Size", new Vector3(40f, 1f, 44f)).gameObject.Add<BallBounceDetector>("bounceShotSpeedThreshold", 3f);
        // A thin trigger 2 m behind the goal line, 40 m wide and spanning y -12 to 18, carrying
        // the InputRaycastTarget.
        Make("Backdrop", root.transform, 0f, 3f, 15f).Add<BoxCollider>("m_IsTrigger", true, "m_Size", new Vector3(40f, 30f, 0.2f)).gameObject.Add<InputRaycastTarget>();
        // Each position object is placed at an x equal to the anchor's enum value cast to int.
        rig.PlayerPositions = new[] { Anchor.Left, Anchor.Center, Anchor.Right }.Select(anchor => Data<PlayerPositionConfig>("horizontalAnchor", anchor,
            "playerPosition", Make("Player " + anchor, root.transform, (int)anchor).transform)).ToList();

        // Built before the camera, because the camera's facade, idle point and zoom point all hang
        // off the player's transform.
        PlayerController player = Player(root.transform, goalpost);
        // Starts at the same offset from the player as Camera Idle: 1.8 m up and 2 m back.
        GameObject cameraObject = Make("Camera", root.transform, 0f, 1.8f, -2f);
        Camera camera = cameraObject.Add<Camera>("m_FieldOfView", 60f);
        // Looks at a focus point at the targets' 12.5 m depth; its timing is Manual, and the
        // facade below is given UpdateLookAt as the message to send it.
        SmoothLookAt look = cameraObject.Add<SmoothLookAt>("target", Make("Camera Focus", root.transform, 0f, 1.3f, 12.5f).transform, "instant", true, "timingLogic", SmoothLookAt.TimingLogic.Manual);
        cameraObject.Add<TransformHierarchyFacade>("parentTransformFacade", player.transform, "targets", new List<ComponentDelegate> { Data<ComponentDelegate>("target", look, "message", "UpdateLookAt") });
        cameraObject.Add<MovementController>("movementDurationBase", 0.2f);
        // The idle and zoom points are children of the player, so they move with him; the zoom
        // point is 0.8 m behind him and 0.2 m to the right.
        cameraObject.Add<InGameCameraController>("player", player, "idleTransform", Make("Camera Idle", player.transform, 0f, 1.8f, -2f).transform,
            "throwZoomInTransform", Make("Camera Zoom", player.transform, 0.2f, 1.6f, -0.8f).transform, "throwZoomInDelay", 0.05f, "idleDelay", 0.3f);
        Controls(root.transform, player, camera);
        // The goalie and defender are built here and handed over whole; sceneName is the name
        // BuildRig was given.
        rig.Gameplay = root.Add<GameplayController>("sceneName", sceneName, "mainMenuSceneName", "MainMenu", "player", player, "goalie", Goalie(root.transform),
            "defenderCoordinators", new List<DefenderCoordinator> { Defender(root.transform) }, "gameplayCamera", camera, "introDuration", 3f);
        // Must run before modeParts, since it sets rig.PauseMenu, which the mode's HUD coordinator
        // takes.
        Screens(rig);
        // The mode builder runs last, once the controller, player positions and pause menu exist;
        // what it returns becomes the controller's gameplayMode.
        rig.Gameplay.gameObject.Add<GameplayController>("gameplayMode", modeParts(rig));
        return rig;
    }

    // A throw lasts the ball's flight to the farthest target (1 s); the shooting clips last past it, then Idle plays.
    private static PlayerController Player(Transform root, Transform goalpost)
    {
        GameObject player = Make("Player", root);
        // A trigger sphere of 0.4 m around a point 1 m up.
        player.Add<SphereCollider>("m_IsTrigger", true, "m_Radius", 0.4f, "m_Center", new Vector3(0f, 1f, 0f));
        player.Add<AudioSource>("m_Clip", EngineHost.Asset<AudioClip>("Kick"));
        // Model returns the clips in this order, so clips[0] is Idle; the Underhand and Sidearm
        // names given below are the shared prefixes of the Loading and Shooting clips.
        AnimationClip[] clips = Model(player.transform, "Idle", 0f, "Underhand Loading", 0.3f, "Underhand Shooting", 0.8f, "Sidearm Loading", 0.3f,
            "Sidearm Shooting", 0.8f, "Dodge Left", 1.5f, "Dodge Right", 1.5f, "Hit", 1f, "Stand Up", 0.8f);
        // Only Idle goes to the AnimationPlayer; the other clips live only in the model's
        // Animation, under the names passed to the controller.
        player.Add<AnimationPlayer>("animations", new List<AnimationClip> { clips[0] });
        // A new ball prefab is made on every call; the hand point sits 0.35 m right, 1 m up and
        // 0.7 m ahead of the player.
        PlayerController controller = player.Add<PlayerController>("idleAnimationName", "Idle", "dodgeLeftAnimationName", "Dodge Left",
            "dodgeRightAnimationName", "Dodge Right", "hitAnimationName", "Hit", "standUpAnimationName", "Stand Up", "underhandAnimationName", "Underhand",
            "sidearmAnimationName", "Sidearm", "throwDuration", 1f, "ballControllerPrefab", Ball(), "ballPlaceholder", Make("Hand", player.transform, 0.35f, 1f, 0.7f).transform);
        // F wraps 1 as the base value of a FloatLinearAttribute.
        player.Add<PlayerPositionController>("goalpostTransform", goalpost, "playerPositionDistanceFactor", F(1f));
        return controller;
    }

    private static BallController Ball()
    {
        GameObject ball = Make("Ball");
        // A 0.11 m radius; unlike the player's and the targets' colliders, this one is not a
        // trigger.
        ball.Add<SphereCollider>("m_Radius", 0.11f);
        Make("Trail", ball.transform).Add<TrailRenderer>();
        // Five trail colours: white, yellow, orange, red, magenta.
        BallController controller = ball.Add<BallController>("trailColors", new List<Color> { Color.white, new Color(1f, 1f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 0f, 0f), new Color(1f, 0f, 1f) });
        // The 3 s timer sits on the ball itself, so every copy of the prefab carries its own.
        ball.Add<Timer>("timeoutInterval", 3f);
        // Made a prefab, so the player controller receives it as ballControllerPrefab rather than
        // as a live ball in the scene.
        EngineHost.MakePrefab(ball);
        return controller;
    }

    // A swipe up to a target throws underhand, one down onto it sidearm (a shot type bought in customization); sideways ones dodge.
    private static void Controls(Transform root, PlayerController player, Camera camera)
    {
        GameObject input = Make("Input", root);
        SwipeRecognizer swipes = input.Add<SwipeRecognizer>();
        var shots = new List<ShotInputController>();
        // Tuples are name, swipe direction and upward shot offset in metres; the name fills both
        // the animation and the shot type fields, so it must match the clip prefix and the shot
        // type.
        foreach (var shot in new[] { ("Underhand", FingerGestures.SwipeDirection.Up, 0.15f), ("Sidearm", FingerGestures.SwipeDirection.Down, 0.05f) })
        {
            // Both shot controllers share one SwipeRecognizer and identical tuning; only direction
            // and offset differ.
            shots.Add(Make(shot.Item1 + " Input", input.transform).Add<ShotInputController>("player", player, "gameplayCamera", camera, "throwBallGestureRecognizer", swipes,
                "shotAnimationName", shot.Item1, "shotTypeName", shot.Item1, "swipeDirection", shot.Item2, "shotOffset", new Vector3(0f, shot.Item3, 0f),
                "shotVelocityScale", 0.01f, "shotLengthScale", 10f, "minImpulseMagnitude", 10f, "maxImpulseMagnitude", 30f,
                "straightShotVelocityThreshold", 8f, "straightShotLengthThreshold", 2f));
        }
        // The dodge controller reads the same recognizer but is left out of the aiming indicator's
        // list, so only the two shots drive the marker.
        Make("Dodge Input", input.transform).Add<DodgeInputController>("player", player, "gameplayCamera", camera, "throwBallGestureRecognizer", swipes);
        // Built at top level, not under Input, then made a prefab for the indicator.
        GameObject marker = Make("Aiming Marker");
        marker.Add<CFX_AutodestructWhenNoChildren>();
        marker.Add<CFX_ShurikenThreadFix>();
        GameObject ring = Make("Ring", marker.transform);
        ring.Add<ParticleSystem>();
        ring.Add<CFX_AutoDestructShuriken>();
        ring.Add<CFX2_AutoRotate>();
        ring.Add<CFX_Demo_RandomDir>();
        EngineHost.MakePrefab(marker);
        input.Add<ThrowAimingIndicator>("inputControllers", shots, "aimingIndicatorPrefab", marker);
    }

    // Stands before the target's near side (the ball leaves the right hand, so the sides differ) and dives toward it; its
    // body blocks a ball aimed at that side, not one at the target's centre.
    private static GoalieController Goalie(Transform root)
    {
        // One metre in front of the goal line; its box is 0.9 m wide and spans y 0 to 1.9.
        GameObject goalie = Make("Goalie", root, 0f, 0f, 12f);
        goalie.Add<BoxCollider>("m_Size", new Vector3(0.9f, 1.9f, 0.5f), "m_Center", new Vector3(0f, 0.95f, 0f));
        // Flat name, length pairs for Model; the loop clips get 0 and so become 1 s loops with no
        // finish event.
        var clips = new List<object> { "Idle", 0f };
        foreach (string save in new[] { "Save Low_L", "Save Middle_L", "Save High_L", "Save Low_R", "Save Middle_R", "Save High_R" })
        {
            // Each save adds three clips, so the list holds Idle plus 6 × 3 = 18 save clips; for
            // example Save High_R gives Save High_R_intro, Save High_R_loop and Save High_R_outro.
            clips.AddRange(new object[] { save + "_intro", 0.3f, save + "_loop", 0f, save + "_outro", 0.4f });
        }
        goalie.Add<AnimationPlayer>("animations", new List<AnimationClip> { Model(goalie.transform, clips.ToArray())[0] });
        // The saving names lack side and phase; savingSide starts at _L, and the position configs
        // below give each anchor its own side.
        GoalieController controller = goalie.Add<GoalieController>("idleAnimationName", "Idle", "minReactionDelay", F(0.1f), "maxReactionDelay", F(0.3f),
            "minSaveDuration", F(0.5f), "maxSaveDuration", F(1f), "lowerSavingAnimationName", "Save Low", "middleSavingAnimationName", "Save Middle",
            "upperSavingAnimationName", "Save High", "savingSide", "_L");
        // Deactivated before its position controller is added, so the goalie starts hidden.
        goalie.SetActive(false);
        // Tuples are anchor, goalie x and saving side; the centre anchor uses the left-side saves
        // and stands at x 0.6, and every position shares the goalie's 12 m depth.
        goalie.Add<GoaliePositionController>("configs", new[] { (Anchor.Left, -1.4f, "_L"), (Anchor.Center, 0.6f, "_L"), (Anchor.Right, 1.55f, "_R") }
            .Select(config => Data<GoaliePositionConfig>("horizontalAnchor", config.Item1, "goalieSavingSide", config.Item3,
                "goaliePosition", Make("Goalie " + config.Item1, root, config.Item2, 0f, 12f).transform)).ToList());
        return controller;
    }

    // Sorties from the front right toward the player, body-checks him, then runs off to the exit zone; the next sortie
    // comes only once a whole one is over (every 8 s on Easy, 6.4 s on Hard).
    private static DefenderCoordinator Defender(Transform root)
    {
        // Starts 2.5 m right and 8 m ahead of the player, the same spot as Defender Start below.
        GameObject defender = Make("Defender", root, 2.5f, 0f, 8f);
        // Kinematic, so collisions do not move it.
        defender.Add<Rigidbody>("m_IsKinematic", true);
        defender.Add<SphereCollider>("m_Radius", 0.4f, "m_Center", new Vector3(0f, 1f, 0f));
        // The attack trigger sits 0.4 m ahead at chest height with a 0.6 m radius; its dispatcher
        // is on the same object.
        GameObject attack = Make("Attack", defender.transform, 0f, 1f, 0.4f);
        attack.Add<PhysicsEventDispatcher>();
        Model(defender.transform, "Idle", 0f, "Sprint", 0f, "Running", 0f, "Attack", 0.6f, "Hit", 1f);
        // The exit lies behind and to the right of the player at (9, 0, -2), with a 2 × 4 × 2 m
        // trigger.
        GameObject exit = Make("Defender Exit", root, 9f, 0f, -2f);
        exit.Add<BoxCollider>("m_IsTrigger", true, "m_Size", new Vector3(2f, 4f, 2f));
        exit.Add<DefenderZone>("action", "RemoveFromGameplay");
        // Starting from rest at 3 m/s², it reaches its 3 m/s cap after 1 s.
        defender.Add<AcceleratedMovementController>("acceleration", F(3f), "startingSpeed", F(0f), "minSpeed", F(0f), "maxSpeed", F(3f));
        defender.Add<SmoothLookAt>("damping", 8f);
        DefenderController controller = defender.Add<DefenderController>("idleAnimationName", "Idle", "sprintAnimationName", "Sprint", "sprintDuration", 0.5f,
            "runningAnimationName", "Running", "referenceRunningAnimationSpeed", 4f, "sortieDelay", F(1.5f), "attackAnimationName", "Attack",
            "attackCollider", attack.Add<SphereCollider>("m_IsTrigger", true, "m_Radius", 0.6f), "hitAnimationName", "Hit", "ballCollisionSpeedThreshold", 5f,
            "exitTransform", exit.transform);
        // Deactivated after setup, so the defender starts hidden.
        defender.SetActive(false);
        // The coordinator has its own object at the defender's start spot, so it stays active
        // while the defender is hidden.
        return Make("Defender Start", root, 2.5f, 0f, 8f).Add<DefenderCoordinator>("defender", controller, "initialDelay", F(3f), "sortieInterval", F(16f));
    }

    // The title card, the fade-in, the pause menu, the game over screen with its banner, and the environment loader.
    private static void Screens(Rig rig)
    {
        GameplayController gameplay = rig.Gameplay;
        GameObject card = Make("TitleCard", rig.Ui);
        // The coordinator is on a separate object from the card, which carries the card
        // controller.
        Make("TitleCard Coordinator", rig.Ui).Add<ModePresentationUICoordinator>("gameplayController", gameplay, "modePresentationUIRoot",
            card.Add<ModePresentationUIController>("modeTitleLabel", Label("ModeTitle", card.transform), "modeDescriptionLabel", Label("ModeDescription", card.transform)));

        // A top-level object, outside both Gameplay and UI.
        GameObject environment = Make("Environment");
        EnvironmentCoordinator loader = environment.Add<EnvironmentCoordinator>("qualitySettings", QualitySettings());
        environment.Add<QualitySettingsController>("shaderManager", environment.Add<ShaderManager>("shaders", new[] { EngineHost.Asset<Shader>("Street Diffuse"), EngineHost.Asset<Shader>("Street Unlit") }));

        GameObject fade = Make("Fade", rig.Ui);
        UISprite overlay = Sprite("Overlay", fade.transform);
        overlay.gameObject.Add<UIAspectController>("enforcedAspectRatio", 0.6f);
        // The overlay's fill runs from 1 to 0 over 1 s, and the tween's finish is bound to
        // FadingFinished on the fade object.
        TweenSpriteFillAmount fadeIn = Tweener(overlay, 1f, fade, "FadingFinished");
        fadeIn.gameObject.Add<TweenSpriteFillAmount>("fromAmount", 1f, "toAmount", 0f);
        Make("Fade Coordinator", rig.Ui).Add<FadingOverlayUICoordinator>("environmentCoordinator", loader,
            "fadingOverlayUIController", fade.Add<FadingOverlayUIController>("fadeTweeners", new List<UITweener> { fadeIn }));

        // Each button binds to a message on the pause object itself, where the PauseMenuController
        // is added next.
        GameObject pause = Make("PauseMenu", rig.Ui);
        Label("Paused", pause.transform, "PAUSED");
        Button("ResumeButton", pause.transform, pause, "UnpauseGame");
        Button("RetryButton", pause.transform, pause, "RetryButtonPressed");
        Button("MainMenuButton", pause.transform, pause, "MainMenuButtonPressed");
        rig.PauseMenu = pause.Add<PauseMenuController>();
        Make("PauseMenu Coordinator", rig.Ui).Add<PauseMenuCoordinator>("pauseMenuController", rig.PauseMenu, "gameplayController", gameplay);

        GameObject over = Make("GameOver", rig.Ui);
        GameObject badge = Make("NewHighscore", over.transform);
        Label("NewHighscoreLabel", badge.transform, "NEW HIGHSCORE!");
        // These buttons send the same messages as the pause menu's, but to the game over object.
        Button("RetryButton", over.transform, over, "RetryButtonPressed");
        Button("MainMenuButton", over.transform, over, "MainMenuButtonPressed");
        // Heading and Value are the two labels; the NEW HIGHSCORE badge is passed as
        // newHighscoreRoot.
        GameOverUIController gameOver = over.Add<GameOverUIController>("modeTitleLabel", Label("GameOverTitle", over.transform),
            "labels", new List<UILabel> { Label("Heading", over.transform), Label("Value", over.transform) }, "adTexture", Texture("Ad", over.transform, "Default Ad"), "newHighscoreRoot", badge);
        // Built by MenuScenes as its own top-level object, and started inactive.
        AdBannerUIController banner = MenuScenes.AdBanner();
        banner.gameObject.SetActive(false);
        // PointChallengeController is read from the gameplay controller at build time.
        Make("GameOver Coordinator", rig.Ui).Add<GameOverUICoordinator>("gameplayController", gameplay, "pointChallengeController", gameplay.PointChallengeController,
            "uiController", gameOver, "adBannerController", banner);
    }

    /// <summary>
    /// A TargetSequenceGameplayMode on "Mode": one target respawning at left, centre and right anchors (with a
    /// destination each), three stages (plain, then moving with the goalie, then defenders), the combo steps, the cheering.
    /// </summary>
    public static T TargetSequence<T>(Rig rig, string title, int configIndex) where T : TargetSequenceGameplayMode
    {
        // The single target starts at the centre origin (0, 1.7) and is respawned at the anchors.
        TargetController controller = Target("Target", rig.Root, 0f, 1.7f);
        // A 1 s delay and a 2 s movement; each stage's modifier carries a duration scale, 1 here.
        controller.gameObject.Add<MovementController>("movementDelayBase", 1f, "movementDurationBase", 2f);

        GameObject anchors = Make("Anchors", rig.Root);
        var origins = new List<TargetAnchor>();
        var destinations = new List<TargetAnchor>();
        // Tuples are anchor, origin x and y, destination x and y, all at 12.5 m depth: the side
        // targets rise from 1 to 1.9 m and come 0.6 m inward, while the centre one drops from 1.7
        // to 0.8 m.
        foreach (var anchor in new[] { (Anchor.Left, -2.6f, 1f, -2f, 1.9f), (Anchor.Center, 0f, 1.7f, 0f, 0.8f), (Anchor.Right, 2.6f, 1f, 2f, 1.9f) })
        {
            // Origins and destinations are added in the same anchor order, so index i in both
            // lists belongs to the same anchor.
            origins.Add(Make(anchor.Item1.ToString(), anchors.transform, anchor.Item2, anchor.Item3, 12.5f).Add<TargetAnchor>("horizontalAnchor", anchor.Item1));
            destinations.Add(Make(anchor.Item1 + " Destination", anchors.transform, anchor.Item4, anchor.Item5, 12.5f).Add<TargetAnchor>("horizontalAnchor", anchor.Item1));
        }

        GameObject mode = Make("Mode", rig.Root);
        ComboMultiplierConfig combo = Scoring(mode);
        // Tuples are name, hits to clear, size scale, movement, goalie, defenders; stage 3 needs
        // 100 hits, and only it brings the defenders while turning the goalie off.
        foreach (var stage in new[] { ("Stage 1", 3, 1f, false, false, false), ("Stage 2", 3, 0.9f, true, true, false), ("Stage 3", 100, 0.9f, true, false, true) })
        {
            GameObject stageObject = Make(stage.Item1, mode.transform);
            stageObject.Add<TargetSequenceModifier>("targetSizeScale", Vector3.one * stage.Item3, "targetLifespanScale", 1f, "movementEnabled", stage.Item4, "movementDurationScale", 1f);
            // Every stage receives the same player position list from the rig.
            stageObject.Add<TargetSequenceStage>("numberOfHitsToClear", stage.Item2, "playerPositionConfigs", rig.PlayerPositions, "playerPositionDistanceFactor", 1f,
                "goalieActive", stage.Item5, "defendersActive", stage.Item6);
        }
        // Find relies on the Aim Assist child that Target creates; if that name changes, Find
        // returns null and GetComponent throws.
        return mode.Add<T>("title", title, "configIndex", configIndex, "target", controller, "targetAimAssist", controller.transform.Find("Aim Assist").GetComponent<TargetAimAssistController>(),
            "targetRespawnTimeoutBase", 0.5f, "targetLifespanBase", 6f, "targetOriginTransforms", origins, "targetDestinationTransforms", destinations, "comboMultiplierConfig", combo);
    }

    /// <summary>A target, hidden until a mode shows it: its face, its aim assist zone, and the crowd cheering its hits.</summary>
    public static TargetController Target(string name, Transform parent, float x, float y)
    {
        // At z 12.5, 0.5 m in front of the goal line.
        GameObject target = Make(name, parent, x, y, 12.5f);
        // The face is a 0.5 m trigger; the aim assist sphere below reaches 0.9 m, 0.4 m beyond it.
        SphereCollider face = target.Add<SphereCollider>("m_IsTrigger", true, "m_Radius", 0.5f);
        Make("Aim Assist", target.transform).Add<SphereCollider>("m_IsTrigger", true, "m_Radius", 0.9f).gameObject.Add<TargetAimAssistController>();
        TargetController controller = target.Add<TargetController>("referenceCollider", face);
        // Hidden at build time; the Crowd is made a sibling rather than a child, so it stays
        // active while the target is inactive.
        target.SetActive(false);
        Make("Crowd", parent).Add<AudioTargetCoordinator>("targetController", controller, "cheeringClipName", "Cheering", "volumeClipGoal", 1f, "volumeClipFail", 0.6f);
        return controller;
    }

    /// <summary>The points of a hit on a target mode, and its combo steps.</summary>
    public static ComboMultiplierConfig Scoring(GameObject mode)
    {
        // Linear points run from 5 to 25, plus a 10 point bullseye bonus; 20 m/s is the reference
        // ball speed worth 10, and a bounced shot gives 15.
        mode.Add<TargetSequenceScoreComponent>("minLinearPoints", 5f, "maxLinearPoints", 25f, "bullseyeBonusPoints", 10f, "referenceBallSpeed", 20f,
            "referenceBallSpeedPoints", 10f, "bouncingShotPoints", 15f);
        // Hit counts and multipliers in ascending order: 1 hit ×1, 3 hits ×2, 6 hits ×3, 10 hits
        // ×4.
        return mode.Add<ComboMultiplierConfig>("entries", new[] { (1, 1f), (3, 2f), (6, 3f), (10, 4f) }
            .Select(entry => Data<ComboMultiplierConfigEntry>("numberOfHits", entry.Item1, "multiplier", entry.Item2)).ToList());
    }

    // A 45 s countdown (frozen until gameplay begins), a 4 s combo window, 2 s more for a bullseye; the HUD with its pause button.
    public static GameplayMode QuickSniper(Rig rig)
    {
        QuickSniperGameplayMode mode = TargetSequence<QuickSniperGameplayMode>(rig, "Quick Sniper", 0);
        mode.gameObject.Add<Timer>("timeoutInterval", 45f, "timeScale", 0f);
        // The 4 s combo timer has its own child object, apart from the 45 s timer on the mode
        // object.
        mode.gameObject.Add<QuickSniperGameplayMode>("sequenceTimer", Make("Combo Timer", mode.transform).Add<Timer>("timeoutInterval", 4f), "bullseyeTimeBonus", 2f);
        GameObject hud = Make("HUD", rig.Ui);
        // The pause button sends PauseGame to the HUD object.
        Button("PauseButton", hud.transform, hud, "PauseGame");
        QuickSniperUIController controller = hud.Add<QuickSniperUIController>("timerLabel", Label("Timer", hud.transform), "scoreLabel", Label("Score", hud.transform),
            "highScoreLabel", Label("HighScore", hud.transform), "hudLabelController", Popup<HudLabelController>(hud.transform), "comboCounterController", ComboCounter(hud.transform));
        Make("HUD Coordinator", rig.Ui).Add<QuickSniperUICoordinator>("gameplayMode", mode, "uiController", controller, "pauseMenuController", rig.PauseMenu);
        return mode;
    }

    /// <summary>The combo badge ("x2"...), shown from the second hit of a sequence, with its gauge.</summary>
    public static ComboCounterController ComboCounter(Transform parent)
    {
        UISprite counter = Sprite("ComboCounter", parent);
        Tweener(counter, 0.3f);
        Transform badge = counter.transform;
        ComboCounterController controller = counter.gameObject.Add<ComboCounterController>("label", Label("Combo", badge), "labelFormat", "x{0}",
            "counterTweener", Tweener(Sprite("Pulse", badge), 0.2f), "fullGaugeSpriteLeft", Sprite("GaugeLeft", badge), "fullGaugeSpriteRight", Sprite("GaugeRight", badge),
            "emptyGaugeSprite", Sprite("GaugeEmpty", badge));
        // The badge starts inactive, but its controller is still returned for the HUD.
        counter.gameObject.SetActive(false);
        return controller;
    }

    /// <summary>The "+N" label that pops up over a hit and fades out.</summary>
    public static T Popup<T>(Transform parent) where T : HudLabelController
    {
        GameObject popup = Make("Popup", parent);
        UILabel label = Label("Points", popup.transform);
        // Rise and Fade are children of the label; the fade tween's end sends FadeTweenerFinished
        // to the popup, and transitionDuration matches the 0.8 s rise.
        return popup.Add<T>("label", label, "movementTweener", Tweener(Sprite("Rise", label.transform), 0.8f),
            "fadeTweener", Tweener(Sprite("Fade", label.transform), 0.3f, popup, "FadeTweenerFinished"), "transitionDuration", 0.8f);
    }

    /// <summary>Which environment scene (by quality suffix) and quality settings each quality level loads.</summary>
    public static List<EnvironmentQualitySetting> QualitySettings()
    {
        // Must follow QualitySuffixes in order and length: index 1 gives Medium, _Medium and
        // settings index 1, and a fourth suffix would index past this array.
        var levels = new[] { EnvironmentQualityController.Level.Low, EnvironmentQualityController.Level.Medium, EnvironmentQualityController.Level.High };
        return QualitySuffixes.Select((suffix, index) =>
            Data<EnvironmentQualitySetting>("level", levels[index], "sceneSuffix", suffix, "qualitySettingsIndex", index)).ToList();
    }

    /// <summary>The street, loaded additively under each quality suffix: two points of view for the rig.</summary>
    public static void BuildStreet()
    {
        GameObject views = Make("Points Of View", Make("Street").transform);
        views.Add<EnvironmentPointOfViewGroup>();
        Make("Corner View", views.transform);
        // Corner View stays at the origin; Crossing View is at (20, 0, 5), turned 30 degrees left
        // about the vertical axis.
        Make("Crossing View", views.transform, 20f, 0f, 5f).transform.rotation = Quaternion.Euler(0f, -30f, 0f);
    }

    /// <summary>For `show`: where the player, the active targets, the goalie and the defenders are on screen (pixels), and the clips they play.</summary>
    public static string ScreenPositions()
    {
        // The first object with a GameplayController; if there is none, the filter below lists
        // nothing and an empty string is returned.
        GameplayController gameplay = EngineHost.Objects.Select(found => found.GetComponent<GameplayController>()).FirstOrDefault(found => found != null);
        var text = new System.Text.StringBuilder();
        // Only active objects carrying one of the four actor controllers are listed, in
        // EngineHost.Objects order.
        foreach (GameObject actor in EngineHost.Objects.Where(actor => gameplay != null && actor.activeInHierarchy && (actor.GetComponent<PlayerController>()
            || actor.GetComponent<TargetController>() || actor.GetComponent<GoalieController>() || actor.GetComponent<DefenderController>())))
        {
            // A target's centre, a body's chest.
            Vector3 point = gameplay.GameplayCamera.WorldToScreenPoint(actor.transform.position + (actor.GetComponent<TargetController>() ? Vector3.zero : Vector3.up));
            // z > 0 means the point is in front of the camera; a point behind it is reported off
            // screen whatever its x and y.
            bool seen = point.z > 0f && point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height;
            // Searches the actor and its children, so the Model child's Animation is found.
            Animation model = actor.GetComponentInChildren<Animation>();
            // Each actor starts with a line break, so the text begins with one; Math.Round rounds
            // halves to even, and only clip names recorded by Model are tested.
            text.AppendLine().Append("  " + actor.name + (seen ? " on screen at (" + Math.Round(point.x) + ", " + Math.Round(point.y) + ")" : " off screen")
                + (model == null ? "" : ", playing " + string.Join(", ", clipNames.Where(model.IsPlaying))));
        }
        return text.ToString();
    }

    // A "Model" child with an Animation of placeholder clips (name, length pairs; no length: a 1 s loop). A clip that
    // ends sends OnAnimationFinished with its name to the dispatcher, which relays it upward.
    private static AnimationClip[] Model(Transform parent, params object[] clips)
    {
        // The Animation and the dispatcher share the Model object, which the finish events are
        // sent to.
        GameObject model = Make("Model", parent);
        Animation animation = model.Add<Animation>();
        model.Add<AnimationEventDispatcher>();
        var made = new List<AnimationClip>();
        // The arguments must alternate a string and a boxed float: an int length throws
        // InvalidCastException, and an odd count reads past the end.
        for (int i = 0; i < clips.Length; i += 2)
        {
            string name = (string)clips[i];
            float length = (float)clips[i + 1];
            clipNames.Add(name);
            // For example (Hit, 1f) becomes a 1 s Once clip with its event at 1 s, while (Idle,
            // 0f) becomes a 1 s loop with no event.
            made.Add(new AnimationClip { name = name, length = length > 0f ? length : 1f, wrapMode = length > 0f ? WrapMode.Once : WrapMode.Loop,
                events = length > 0f ? new[] { new AnimationEvent { functionName = "OnAnimationFinished", time = length, stringParameter = name } } : new AnimationEvent[0] });
            // Registered under its own name, so the names handed to the controllers must match
            // these strings exactly.
            animation.AddClip(made.Last(), name);
        }
        return made.ToArray();
    }

    private static FloatLinearAttribute F(float value)
    {
        return new FloatLinearAttribute { BaseValue = value };
    }
}
