// Stand-in for FingerGestures' swipe recognition: a SwipeRecognizer watches the one touch and, when
// it is lifted after moving further than minDistance pixels, raises OnGesture with a SwipeGesture.
using System;
using UnityEngine;

public class FingerGestures
{
    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down
    }

    public class Finger
    {
        internal Finger(Vector2 startPosition, Vector2 position)
        {
            StartPosition = startPosition;
            Position = position;
        }

        /// <summary>Screen pixels where the finger was lifted.</summary>
        public Vector2 Position { get; private set; }

        /// <summary>Screen pixels where the finger went down.</summary>
        public Vector2 StartPosition { get; private set; }
    }
}

public class SwipeGesture
{
    internal SwipeGesture(FingerGestures.Finger finger, float velocity)
    {
        Fingers = new[] { finger };
        Velocity = velocity;
    }

    public FingerGestures.Finger[] Fingers { get; private set; }

    /// <summary>Pixels per second: the distance over the time the finger was down.</summary>
    public float Velocity { get; private set; }
}

public class SwipeRecognizer : MonoBehaviour
{
    [SerializeField]
    private float minDistance = 20f;

    private bool tracking;
    private Vector2 startPosition;
    private int startFrame;

    public event Action<SwipeGesture> OnGesture;

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            tracking = false;
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            tracking = true;
            startPosition = touch.position;
            startFrame = EngineHost.FrameCount;
        }
        else if (touch.phase == TouchPhase.Ended && tracking)
        {
            tracking = false;
            float distance = (touch.position - startPosition).magnitude;
            // Real time, counted in the player's frames.
            float seconds = (EngineHost.FrameCount - startFrame) * EngineHost.FixedStep;
            if (distance > minDistance && OnGesture != null)
            {
                OnGesture(new SwipeGesture(new FingerGestures.Finger(startPosition, touch.position), distance / seconds));
            }
        }
    }
}
