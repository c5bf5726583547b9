/*
 * Shows the Ultimate Sniper timer only while a round is running. Awake hides the UI and subscribes
 * to the gameplay mode's start and end events, which show and hide it, and OnDestroy unsubscribes.
 * Update redraws the timer every frame from the mode's elapsed time, so the clock counts up rather
 * than down.
 */
using UnityEngine;

public class UltimateSniperUICoordinator : MonoBehaviour
{
    [SerializeField]
    private SequentialGameplayMode gameplayMode;

    [SerializeField]
    private UltimateSniperUIController uiController;

    public SequentialGameplayMode GameplayMode
    {
        get { return gameplayMode; }
    }

    public UltimateSniperUIController UIController
    {
        get { return uiController; }
    }

    public bool UIEnabled
    {
        get
        {
            return UIController != null && UIController.gameObject.activeInHierarchy;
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
    }

    public void OnDestroy()
    {
        EndListeningToGameplayEvents();
    }

    public void Update()
    {
        UpdateTimerLabel();
    }

    private void UpdateTimerLabel()
    {
        // Elapsed time is clamped to 0–999, then truncated and padded to three digits, so 65.7
        // seconds shows "065".
        float time = Mathf.Clamp(GameplayMode.Timer.Elapsed, 0, 999);
        UIController.TimerLabel.text = ((int)time).ToString("d3");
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

    public void GameplayModeGameplayStarted(GameplayMode gameplayMode)
    {
        UIEnabled = true;
        // Drawing right away keeps the label from showing an old value on the frame the UI
        // appears.
        UpdateTimerLabel();
    }

    public void GameplayModeGameplayEnded(GameplayMode gameplayMode)
    {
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
}
