/*
 * Keeps the Quick Sniper HUD in step with its gameplay mode in two ways. Update polls every frame
 * to redraw the countdown, score, high score and combo timer bar, while event handlers react to
 * discrete moments. Awake hides the UI and subscribes to gameplay start and end plus the base
 * class's UI and lifecycle events. GameplayStarted adds the combo and score-entry handlers and
 * shows the UI, and GameplayEnded removes them and hides it again. OnDestroy removes the start,
 * end, UI and lifecycle subscriptions, and the back-key handler pauses the game only while the HUD
 * is showing.
 */
using UnityEngine;
using StreetSoccerPro.EventArguments.Gameplay;

public class QuickSniperUICoordinator : InGameUICoordinator
{
    [SerializeField]
    private QuickSniperGameplayMode gameplayMode;

    [SerializeField]
    private QuickSniperUIController uiController;

    public QuickSniperGameplayMode GameplayMode
    {
        get { return gameplayMode; }
    }

    public QuickSniperUIController UIController
    {
        get { return uiController; }
    }

    public bool UIEnabled
    {
        get
        {
            if (UIController == null)
            {
                return false;
            }

            return UIController.gameObject.activeInHierarchy;
        }
        set
        {
            if (UIController == null)
            {
                return;
            }

            UIController.gameObject.SetActive(value);
        }
    }

    public void Awake()
    {
        UIEnabled = false;
        BeginListeningToGameplayEvents();
        BeginListeningToUIEvents(UIController);
        BeginListeningToLifecycleEvents(UIController);
    }

    public void OnDestroy()
    {
        EndListeningToGameplayEvents();
        EndListeningToUIEvents(UIController);
        EndListeningToLifecycleEvents(UIController);
    }

    public void Update()
    {
        UpdateTimerLabel();
        UpdateScoreLabel();
        UpdateComboCounterSequenceTimer();
    }

    private void UpdateTimerLabel()
    {
        UILabel timerLabel = UIController.TimerLabel;
        if (timerLabel == null)
        {
            return;
        }

        // TimeLeft is truncated, clamped to 0–99 and padded to two digits, so 7.9 seconds shows
        // "07" and anything above 99 shows "99".
        int time = Mathf.Clamp((int)GameplayMode.TimeLeft, 0, 99);
        timerLabel.text = time.ToString("d2");
    }

    private void UpdateScoreLabel()
    {
        ScoreController scoreController = GameplayMode.ScoreController;
        if (scoreController == null)
        {
            return;
        }

        UILabel scoreLabel = UIController.ScoreLabel;
        if (scoreLabel != null)
        {
            int score = (int)scoreController.Total;
            scoreLabel.text = score.ToString("d5");
        }

        var highScoreLabel = UIController.HighScoreLabel;
        if (highScoreLabel != null)
        {
            // The high score is read from stored statistics for the mode index selected in the
            // shared options, not from this round's score controller.
            int highscore = GameplayStatistics.MainStatistics.GetHighestScore(GameplayOptions.SharedOptions.SelectedModeIndex);
            highScoreLabel.text = highscore.ToString("d5");
        }
    }

    private void UpdateComboCounterSequenceTimer()
    {
        ComboCounter comboCounter = GameplayMode.ComboCounter;
        if (comboCounter == null)
        {
            return;
        }

        int count = Mathf.RoundToInt(comboCounter.Multiplier);
        // With a rounded multiplier of 1 or less no combo is shown, so the bar is left alone.
        if (count <= 1)
        {
            return;
        }

        ComboCounterController comboCounterController = UIController.ComboCounterController;
        Timer timer = GameplayMode.SequenceTimer;
        // This is the fraction of the sequence window still left: 1.5 seconds elapsed of a
        // 2-second timeout gives 0.25, shrinking to 0 as the timeout nears.
        comboCounterController.SequenceProgress = 1f - timer.Elapsed / timer.TimeoutInterval;
    }

    private void BeginListeningToGameplayEvents()
    {
        if (GameplayMode == null)
        {
            return;
        }

        GameplayMode.GameplayStarted += GameplayModeGameplayStarted;
        GameplayMode.GameplayEnded += GameplayModeGameplayEnded;
    }

    public void GameplayModeGameplayStarted(GameplayMode obj)
    {
        GameplayMode.ComboCounter.HitAdded += GameplayModeComboCounterHitAdded;
        GameplayMode.ComboCounter.SequenceEnded += GameplayModeComboCounterSequenceEnded;
        GameplayMode.ScoreEntryAdded += GameplayModeScoreEntryAdded;
        // The timer label is drawn right away so the HUD shows the starting time on the frame it
        // appears.
        UIEnabled = true;
        UpdateTimerLabel();
    }

    public void GameplayModeComboCounterHitAdded(object sender, ComboCounterEventArgs args)
    {
        ComboCounter comboCounter = args.ComboCounter;
        int count = Mathf.RoundToInt(comboCounter.Multiplier);
        if (count <= 1)
        {
            return;
        }

        ComboCounterController comboCounterController = UIController.ComboCounterController;
        comboCounterController.gameObject.SetActive(true);
        comboCounterController.Count = count;
        Timer timer = GameplayMode.SequenceTimer;
        // Progress is set here so the bar is correct on the frame the counter appears, before the
        // next Update refreshes it.
        comboCounterController.SequenceProgress = 1f - timer.Elapsed / timer.TimeoutInterval;
        UITweener counterTweener = comboCounterController.CounterTweener;
        counterTweener.Reset();
        counterTweener.Play(true);
        // Only the step to a count of 2 plays the appearance tween; later hits only restart the
        // counter tween.
        if (count == 2)
        {
            UITweener appearanceTweener = comboCounterController.AppearanceTweener;
            appearanceTweener.Play(true);
        }
    }

    public void GameplayModeComboCounterSequenceEnded(object sender, ComboCounterEventArgs args)
    {
        ComboCounterController comboCounterController = UIController.ComboCounterController;
        UITweener appearanceTweener = comboCounterController.AppearanceTweener;

        appearanceTweener.Play(false);
    }

    public void GameplayModeScoreEntryAdded(TargetSequenceEventArgs obj)
    {
        HudLabelController hudLabelController = UIController.HudLabelController;
        int score = Mathf.RoundToInt(obj.Entry.Total.CompositeValue);
        hudLabelController.Label.text = "+" + score;
        hudLabelController.WorldCamera = GameplayMode.GameplayController.GameplayCamera;
        hudLabelController.WorldPosition = obj.Args.ContactPoint;
        hudLabelController.PlayTransition();
    }

    public void GameplayModeGameplayEnded(GameplayMode obj)
    {
        if (GameplayMode == null)
        {
            return;
        }

        // Removing the combo handlers is guarded in case the combo counter is null; the
        // score-entry handler is removed either way.
        if (GameplayMode.ComboCounter != null)
        {
            GameplayMode.ComboCounter.HitAdded -= GameplayModeComboCounterHitAdded;
            GameplayMode.ComboCounter.SequenceEnded -= GameplayModeComboCounterSequenceEnded;
        }
        GameplayMode.ScoreEntryAdded -= GameplayModeScoreEntryAdded;
        UIEnabled = false;
    }

    private void EndListeningToGameplayEvents()
    {
        if (GameplayMode == null)
        {
            return;
        }

        GameplayMode.GameplayStarted -= GameplayModeGameplayStarted;
        GameplayMode.GameplayEnded -= GameplayModeGameplayEnded;
    }

    protected override void HandleKeyBackEvent()
    {
        // Pausing goes through the UI controller and only while the HUD is active, so the back key
        // does nothing before a round starts or after it ends.
        if (UIController != null && UIEnabled)
        {
            UIController.PauseGame();
        }
    }
}
