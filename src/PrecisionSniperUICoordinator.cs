/*
 * Drives the Precision Sniper HUD from gameplay-mode events. On Awake it hides the UI and
 * subscribes to start and end. Only between GameplayStarted and GameplayEnded does it listen to
 * combo hits, combo sequence end, throw advances and score entries. Combo hits show and bump the
 * combo counter, score entries float a "+N" label at the hit point, and throw advances refresh the
 * score and throws-left labels after a short debounce. The per-round subscriptions are removed
 * when the round ends, and the start and end ones in OnDestroy.
 */
using UnityEngine;
using StreetSoccerPro.EventArguments.Gameplay;

public class PrecisionSniperUICoordinator : InGameUICoordinator
{
    [SerializeField] private PrecisionSniperGameplayMode gameplayMode;

    [SerializeField] private PrecisionSniperUIController uiController;

    public PrecisionSniperGameplayMode GameplayMode
    {
        get { return gameplayMode; }
    }

    public PrecisionSniperUIController UIController
    {
        get { return uiController; }
    }

    /// <summary>
    /// Reports false when no UI controller is assigned; setting it then is ignored.
    /// </summary>
    public bool UIEnabled
    {
        get { return UIController != null && UIController.gameObject.activeInHierarchy; }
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
        BeginListeningToUIEvents(UIController);
        BeginListeningToGameplayEvents();
    }

    public void OnDestroy()
    {
        EndListeningToUIEvents(UIController);
        EndListeningToGameplayEvents();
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
        GameplayMode.ThrowsAdvanced += GameplayModeThrowsAdvanced;
        GameplayMode.ScoreEntryAdded += GameplayModeScoreEntryAdded;
        UIEnabled = true;
        UpdateUI();
    }

    public void GameplayModeComboCounterHitAdded(object sender, ComboCounterEventArgs args)
    {
        ComboCounter comboCounter = args.ComboCounter;
        // The multiplier is rounded to a whole count: 1.4 gives 1 and shows nothing, while 1.6
        // gives 2.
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
        // A count of exactly 2 is the first visible step of a combo, so only then does the
        // appearance tween play; higher counts only restart the counter tween.
        if (count == 2)
        {
            UITweener appearanceTweener = comboCounterController.AppearanceTweener;
            appearanceTweener.Play(true);
        }
    }

    public void GameplayModeScoreEntryAdded(TargetSequenceEventArgs obj)
    {
        HudLabelController hudLabelController = UIController.HudLabelController;
        // The entry's composite total is rounded, so 12.6 shows "+13".
        int score = Mathf.RoundToInt(obj.Entry.Total.CompositeValue);
        hudLabelController.Label.text = "+" + score;
        hudLabelController.WorldCamera = GameplayMode.GameplayController.GameplayCamera;
        hudLabelController.WorldPosition = obj.Args.ContactPoint;
        hudLabelController.PlayTransition();
    }

    public void GameplayModeComboCounterSequenceEnded(object sender, ComboCounterEventArgs args)
    {
        ComboCounterController comboCounterController = UIController.ComboCounterController;
        UITweener appearanceTweener = comboCounterController.AppearanceTweener;
        appearanceTweener.Play(false);
    }

    public void GameplayModeGameplayEnded(GameplayMode obj)
    {
        UIEnabled = false;
        GameplayMode.ComboCounter.HitAdded -= GameplayModeComboCounterHitAdded;
        GameplayMode.ComboCounter.SequenceEnded -= GameplayModeComboCounterSequenceEnded;
        GameplayMode.ThrowsAdvanced -= GameplayModeThrowsAdvanced;
        GameplayMode.ScoreEntryAdded -= GameplayModeScoreEntryAdded;
    }

    public void GameplayModeThrowsAdvanced(PrecisionSniperGameplayMode obj)
    {
        // Debounce: each throw advance cancels the pending refresh and restarts the 0.1 s wait, so
        // a burst of advances yields one UpdateUI. The string must match the method name.
        CancelInvoke("UpdateUI");
        Invoke("UpdateUI", 0.1f);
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

    public void UpdateUI()
    {
        if (UIController == null || GameplayMode == null)
        {
            return;
        }

        // Total is truncated toward zero and padded to five digits, so 1234.9 shows "01234".
        int score = (int)GameplayMode.ScoreController.Total;
        UIController.ScoreLabel.text = score.ToString("d5");
        UIController.ThrowsLeftLabel.text = GameplayMode.NumberOfThrowsRemaining.ToString();
    }
}
