/*
 * A HUD label that shows a score gain as "+N" and resets the score to zero once its label has
 * faded out and been hidden.
 */
using UnityEngine;

public class ScoreHudLabelController : HudLabelController {

    private int score;

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
            // E.g. a score of 25 shows "+25".
            Label.text = "+" + score.ToString();
        }
    }

    public override void FadeTweenerFinished()
    {
        base.FadeTweenerFinished();

        // Only reset when the base call hid the label, i.e. no transition is playing.
        if (!TransitionPlaying)
        {
            Score = 0;
        }
    }
}
