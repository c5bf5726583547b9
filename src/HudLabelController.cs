/*
 * A floating HUD label that appears over a point in the world, moves and fades in, then fades out
 * after a set duration. PlayTransition shows the label, positions it, starts both tweeners and
 * schedules TransitionEnded with Invoke; while the flag is set, LateUpdate re-projects the world
 * point each frame. TransitionEnded reverses the fade and clears the flag, and FadeTweenerFinished
 * hides the label only once the flag is clear. WorldCamera and WorldPosition must be set before
 * PlayTransition.
 */
using UnityEngine;

public class HudLabelController : MonoBehaviour {

    // Members
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UITweener movementTweener;
    [SerializeField]
    private UITweener fadeTweener;
    [SerializeField]
    private float transitionDuration;

    private bool transitionPlaying;

    public UILabel Label
    {
        get
        {
            return label;
        }
    }

    public UITweener MovementTweener
    {
        get
        {
            return movementTweener;
        }
    }

    public UITweener FadeTweener
    {
        get
        {
            return fadeTweener;
        }
    }

    public float TransitionDuration
    {
        get
        {
            return transitionDuration;
        }
    }

    public Camera WorldCamera { get; set; }
    public Vector3 WorldPosition { get; set; }

    public bool TransitionPlaying
    {
        get
        {
            return transitionPlaying;
        }
    }

    public void Awake()
    {
        // The label stays hidden until the first transition.
        Label.gameObject.SetActive(false);
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the projection uses the camera and positions of this
    /// frame.
    /// </summary>
    public void LateUpdate()
    {
        UpdatePositionIfNeeded();
    }

    private void UpdatePositionIfNeeded()
    {
        if (!transitionPlaying)
        {
            return;
        }

        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // Screen points count from the bottom-left corner; subtracting half the screen makes the
        // centre the origin, e.g. (1200, 700) on a 1920x1080 screen becomes (240, 160).
        var screenPosition = WorldCamera.WorldToScreenPoint(WorldPosition) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
        // Each axis is multiplied by this object's world scale, e.g. 240 with lossyScale.x 0.002
        // becomes 0.48.
        transform.position = new Vector3(screenPosition.x * transform.lossyScale.x, screenPosition.y * transform.lossyScale.y, screenPosition.z * transform.lossyScale.z);
    }

    public virtual void PlayTransition()
    {
        Label.gameObject.SetActive(true);
        UpdatePosition();

        transitionPlaying = true;

        MovementTweener.Reset();
        MovementTweener.Play(forward: true);

        FadeTweener.Play(forward: true);
        // Cancelling first makes a replay during a running transition restart the timer instead of
        // ending at the earlier deadline.
        CancelInvoke("TransitionEnded");
        Invoke("TransitionEnded", TransitionDuration);
    }

    public virtual void TransitionEnded()
    {
        FadeTweener.Play(forward: false);
        transitionPlaying = false;
    }

    public virtual void FadeTweenerFinished()
    {
        // While a transition is playing the label must stay visible; it is hidden only after
        // TransitionEnded has cleared the flag.
        if (transitionPlaying)
        {
            return;
        }

        Label.gameObject.SetActive(false);
    }
}
