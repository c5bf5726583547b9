using UnityEngine;

/// <summary>
/// Counts scaled game time. Expired is raised once, when Elapsed reaches TimeoutInterval, and the
/// count goes on after it, so the timer also serves as a stopwatch. Reset starts it over.
/// </summary>
public class Timer : MonoBehaviour
{
    public event EventHandler Expired;

    public delegate void EventHandler(object sender, TimerEventArgs args);

    // To be set in editor.
    [SerializeField]
    private float timeoutInterval;

    // To be set in editor. Zero freezes the timer.
    [SerializeField]
    private float timeScale = 1f;

    private float elapsed;
    private bool expired;

    public float TimeoutInterval
    {
        get { return timeoutInterval; }
    }

    public float TimeScale
    {
        get { return timeScale; }
        set { timeScale = value; }
    }

    public float Elapsed
    {
        get { return elapsed; }
    }

    public void Update()
    {
        // Time.deltaTime is scaled game time, so the pause menu's time scale of 0 stops the timer
        // too.
        elapsed += Time.deltaTime * TimeScale;

        if (!expired && elapsed >= TimeoutInterval)
        {
            expired = true;

            if (Expired != null)
            {
                Expired(this, new TimerEventArgs(this));
            }
        }
    }

    public void Reset()
    {
        elapsed = 0f;
        expired = false;
    }

    /// <summary>
    /// A negative time gives time back. It does not re-arm an expired timer: the expiry has already
    /// ended the quick sniper sequence, and only Reset starts a new count.
    /// </summary>
    public void AddElapsedTime(float time)
    {
        elapsed += time;
    }
}
