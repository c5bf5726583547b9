// Stand-in for NGUI's UITweener and its alpha tweener, TweenAlpha. While enabled, a tweener's Update
// moves a factor between 0 and 1 over `duration` seconds of game time and hands it to the subclass's
// OnUpdate. At the end it disables itself and sends `callWhenFinished` (with the tweener as argument,
// if the method takes one) to `eventReceiver`.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    private float factor;
    private bool forward = true;

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction.</summary>
    public void Reset()
    {
        factor = forward ? 0f : 1f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    private void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        float end = forward ? 1f : 0f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        // Steps that add up to the end within rounding finish on that frame.
        bool finished = Mathf.Abs(factor - end) < 1e-4f;
        factor = finished ? end : factor;
        OnUpdate(factor, finished);
        if (!finished)
        {
            return;
        }
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

// Sets the alpha of its widget's colour between `from` and `to`.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        Color color = widget.color;
        color.a = Mathf.Lerp(from, to, factor);
        widget.color = color;
    }
}
