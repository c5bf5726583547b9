/*
 * An in-game UI controller that exposes its inspector-set score label, throws-left label and HUD
 * label controller as read-only properties; it adds no logic.
 */
using UnityEngine;

public class PrecisionSniperUIController : InGameUIController {

    [SerializeField]
    private UILabel scoreLabel;

    [SerializeField]
    private UILabel throwsLeftLabel;

    [SerializeField]
    private HudLabelController hudLabelController;

    public UILabel ScoreLabel
    {
        get
        {
            return scoreLabel;
        }
    }

    public UILabel ThrowsLeftLabel
    {
        get
        {
            return throwsLeftLabel;
        }
    }

    public HudLabelController HudLabelController
    {
        get
        {
            return hudLabelController;
        }
    }
}
