/*
 * Holds the Quick Sniper HUD's timer, score and high-score labels and its floating score label,
 * exposing each serialized reference through a read-only property for the coordinator to fill.
 */
using UnityEngine;

public class QuickSniperUIController : InGameUIController
{
    [SerializeField] private UILabel timerLabel;

    [SerializeField] private UILabel scoreLabel;

    [SerializeField] private UILabel highScoreLabel;

    [SerializeField] private HudLabelController hudLabelController;

    public UILabel TimerLabel
    {
        get { return timerLabel; }
    }

    public UILabel ScoreLabel
    {
        get { return scoreLabel; }
    }

    public UILabel HighScoreLabel
    {
        get { return highScoreLabel; }
    }

    public HudLabelController HudLabelController
    {
        get { return hudLabelController; }
    }
}
