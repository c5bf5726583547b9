/*
 * Holds the Shatter mode HUD's timer and score labels and its score floating label, each exposed
 * through a read-only property for code that updates the HUD.
 */
using UnityEngine;

public class ShatterModeUIController : InGameUIController
{
    [SerializeField] private UILabel timerLabel;

    [SerializeField] private UILabel scoreLabel;

    [SerializeField] private ScoreHudLabelController hudLabelController;

    public UILabel TimerLabel
    {
        get { return timerLabel; }
    }

    public UILabel ScoreLabel
    {
        get { return scoreLabel; }
    }

    public ScoreHudLabelController HudLabelController
    {
        get { return hudLabelController; }
    }
}
