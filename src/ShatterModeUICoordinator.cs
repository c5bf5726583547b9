/*
 * Keeps the shatter mode HUD in step with its ShatterGameplayMode. Awake hides the HUD and
 * subscribes to the mode's start and end events and to the UI controller's events, and OnDestroy
 * removes those subscriptions. When gameplay starts, the combo and score handlers are attached and
 * the HUD is shown. When it ends, they are detached and the HUD is hidden again. Meanwhile Update
 * copies elapsed time and total score into labels every frame.
 */
using UnityEngine;
using StreetSoccerPro.EventArguments.Gameplay;

/// <summary>
/// Drives the shatter mode HUD. The timer counts time elapsed rather than time left.
/// </summary>
public class ShatterModeUICoordinator : InGameUICoordinator
{
    [SerializeField]
    private ShatterGameplayMode gameplayMode;

    [SerializeField]
    private ShatterModeUIController uiController;

    public ShatterGameplayMode GameplayMode
    {
        get { return gameplayMode; }
    }

    public ShatterModeUIController UIController
    {
        get { return uiController; }
    }

    /// <summary>
    /// Reads false and ignores writes when no controller is assigned, and activeInHierarchy also
    /// reads false while a parent object is inactive.
    /// </summary>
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
        // Hiding first means the HUD only appears once GameplayStarted fires.
        UIEnabled = false;
        BeginListeningToGameplayEvents();
        BeginListeningToUIEvents(UIController);
    }

    public void OnDestroy()
    {
        EndListeningToGameplayEvents();
        EndListeningToUIEvents(UIController);
    }

    /// <summary>
    /// Both labels are polled here rather than set from events, so the mode and controller must be
    /// assigned or this throws each frame.
    /// </summary>
    public void Update()
    {
        UpdateTimerLabel();
        UpdateScoreLabel();
    }

    private void UpdateTimerLabel()
    {
        UILabel timerLabel = UIController.TimerLabel;
        if (timerLabel == null)
        {
            return;
        }

        // Elapsed time is truncated and clamped to 0..99, so the label stays at "99" after 99
        // seconds.
        int time = Mathf.Clamp((int)GameplayMode.TimeElapsed, 0, 99);
        timerLabel.text = time.ToString("d2");
    }

    private void UpdateScoreLabel()
    {
        ScoreController scoreController = GameplayMode.ScoreController;
        UILabel scoreLabel = UIController.ScoreLabel;

        if (scoreController == null || scoreLabel == null)
        {
            return;
        }

        // The total is truncated and padded to at least five digits, so 1234.9 becomes "01234",
        // while totals above 99999 simply show more digits.
        int score = (int)scoreController.Total;
        scoreLabel.text = score.ToString("d5");
    }

    private void BeginListeningToGameplayEvents()
    {
        // With no mode assigned, no handlers are attached, so the HUD stays hidden for the
        // object's lifetime.
        if (GameplayMode == null)
        {
            return;
        }

        GameplayMode.GameplayStarted += GameplayModeGameplayStarted;
        GameplayMode.GameplayEnded += GameplayModeGameplayEnded;
    }

    /// <summary>
    /// Each start adds the combo and score handlers and only GameplayEnded removes them, so every
    /// start needs a matching end before the next one.
    /// </summary>
    public void GameplayModeGameplayStarted(GameplayMode obj)
    {
        GameplayMode.ComboCounter.HitAdded += GameplayModeComboCounterHitAdded;
        GameplayMode.ComboCounter.SequenceEnded += GameplayModeComboCounterSequenceEnded;
        GameplayMode.ScoreEntryAdded += GameplayModeScoreEntryAdded;
        UIEnabled = true;
        // The timer is set right away so the newly shown label does not wait for the next Update.
        UpdateTimerLabel();
    }

    public void GameplayModeComboCounterHitAdded(object sender, ComboCounterEventArgs args)
    {
        ComboCounter comboCounter = args.ComboCounter;
        // Only combos of 2 or more are shown, and the appearance tween plays at exactly 2.
        int count = Mathf.RoundToInt(comboCounter.Multiplier);
        if (count <= 1)
        {
            return;
        }

        ComboCounterController comboCounterController = UIController.ComboCounterController;
        comboCounterController.gameObject.SetActive(true);
        comboCounterController.Count = count;
        UITweener counterTweener = comboCounterController.CounterTweener;
        counterTweener.Reset();
        counterTweener.Play(true);
        if (count == 2)
        {
            UITweener appearanceTweener = comboCounterController.AppearanceTweener;
            appearanceTweener.Play(true);
        }
    }

    public void GameplayModeScoreEntryAdded(TargetSequenceEventArgs obj)
    {
        ScoreHudLabelController hudLabelController = UIController.HudLabelController;
        int score = Mathf.RoundToInt(obj.Entry.Total.CompositeValue);
        // Points are added to the popup's running score instead of replacing it, so hits in quick
        // succession sum up.
        hudLabelController.Score += score;
        hudLabelController.WorldCamera = GameplayMode.GameplayController.GameplayCamera;
        hudLabelController.WorldPosition = obj.Args.ContactPoint;
        hudLabelController.PlayTransition();
    }

    /// <summary>
    /// When a combo sequence ends, the appearance tween is played in reverse to hide the counter.
    /// </summary>
    public void GameplayModeComboCounterSequenceEnded(object sender, ComboCounterEventArgs args)
    {
        ComboCounterController comboCounterController = UIController.ComboCounterController;
        UITweener appearanceTweener = comboCounterController.AppearanceTweener;

        appearanceTweener.Play(false);
    }

    /// <summary>
    /// Assumes the mode and its combo counter are still assigned when gameplay ends.
    /// </summary>
    public void GameplayModeGameplayEnded(GameplayMode obj)
    {
        GameplayMode.ComboCounter.HitAdded -= GameplayModeComboCounterHitAdded;
        GameplayMode.ComboCounter.SequenceEnded -= GameplayModeComboCounterSequenceEnded;
        GameplayMode.ScoreEntryAdded -= GameplayModeScoreEntryAdded;
        UIEnabled = false;
    }

    /// <summary>
    /// Called from OnDestroy, and it mirrors BeginListeningToGameplayEvents, so with no mode there
    /// is nothing to remove.
    /// </summary>
    private void EndListeningToGameplayEvents()
    {
        if (GameplayMode == null)
        {
            return;
        }

        GameplayMode.GameplayStarted -= GameplayModeGameplayStarted;
        GameplayMode.GameplayEnded -= GameplayModeGameplayEnded;
    }
}
