/*
 * Turns swipes from one recognizer into calls on handlers kept per direction. Awake subscribes and
 * OnDestroy unsubscribes. Each recognized swipe takes its first finger's overall direction,
 * classifies it as up, down, left or right, and looks up a handler. The handler map is built
 * lazily on first use through the virtual SetupFingerSwipeHandlers. The base class adds no
 * handlers, so it ignores every swipe, and subclasses fill in the directions they care about.
 * Raycast helpers pick the nearest hit whose collider or ancestors carry a given component type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InputController : MonoBehaviour 
{
	[SerializeField]
	private PlayerController player;
	[SerializeField]
	private Camera gameplayCamera;
	[SerializeField]
	private SwipeRecognizer throwBallGestureRecognizer;
	[SerializeField]
	private string throwingRaycastTargetTag;

	/// <summary>
	/// Filled on first access, so subclasses register handlers through the override rather than in
	/// Awake.
	/// </summary>
	private Dictionary<FingerGestures.SwipeDirection, FingerSwipeHandler> swipeHandlersByDirection;

	#region Nested Classes

	public delegate void FingerSwipeHandler(SwipeGesture gesture);

	#endregion // Nested Classes

	#region Properties, Methods

	public PlayerController Player
	{
		get { return player; }
	}

	public Camera GameplayCamera
	{
		get { return gameplayCamera; }
	}

	private Dictionary<FingerGestures.SwipeDirection, FingerSwipeHandler> SwipeHandlersByDirection
	{
		get
		{
			if(swipeHandlersByDirection == null)
			{
				swipeHandlersByDirection = new Dictionary<FingerGestures.SwipeDirection, FingerSwipeHandler>();
				
				SetupFingerSwipeHandlers(swipeHandlersByDirection);
			}
			
			return swipeHandlersByDirection;
		}
	}

	public virtual void SetupFingerSwipeHandlers(Dictionary<FingerGestures.SwipeDirection, FingerSwipeHandler> handlers)
	{}
	
	#endregion // Properties, Methods

	#region Messages

	public void Awake()
	{
		BeginListeningToFingerGestures();
	}

	public void OnDestroy()
	{
		EndListeningToFingerGestures();
	}

	#endregion // Messages

	#region Finger Gestures

	private void BeginListeningToFingerGestures()
	{
		if(throwBallGestureRecognizer == null)
		{
			return;
		}
		
		throwBallGestureRecognizer.OnGesture += ThrowBallGestureRecognized;
	}

	public void ThrowBallGestureRecognized(SwipeGesture gesture)
	{
		// Only the first finger counts, measured from where it started to where it is now.
		FingerGestures.Finger finger = gesture.Fingers[0];
		Vector2 fingerDirection = (finger.Position - finger.StartPosition).normalized;
		
		FingerGestures.SwipeDirection swipeDirection = GetSwipeDirection(fingerDirection);
		
		FingerSwipeHandler handler;
		if(SwipeHandlersByDirection.TryGetValue(swipeDirection, out handler))
		{
			handler(gesture);
		}
	}

	private FingerGestures.SwipeDirection GetSwipeDirection(Vector2 fingerDirection)
	{
		// A swipe counts as vertical unless it lies within about 26.6 degrees of horizontal. For
		// example, (0.8, 0.6) passes because 0.6 >= 0.4 and gives Up, while (0.9, 0.436) fails and
		// gives Right.
		bool targetsGoal = Mathf.Abs(fingerDirection.y) >= Mathf.Abs(fingerDirection.x * 0.5f);
		
		if(targetsGoal)
		{
			// Ties on a zero component go to Up or Right because the comparisons use >=.
			return fingerDirection.y >= 0f ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down;
		}
		
		return fingerDirection.x >= 0f ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left;
	}

	/// <summary>
	/// Invokes the action with the arguments only when the action is non-null.
	/// </summary>
	public void NotifyEvent<EventArgsType>(Action<EventArgsType> action, EventArgsType args)
	{
		if(action != null)
		{
			action(args);
		}
	}

	#endregion // Finger Gestures

	#region Miscellaneous

	/// <summary>
	/// Hits without the component are skipped. On equal distances the earlier hit is kept, because
	/// the comparison is strict. With no match, nearestHit stays a default RaycastHit and the
	/// method returns null.
	/// </summary>
	public ComponentType GetNearestComponentInRaycastHits<ComponentType>(RaycastHit[] hits, out RaycastHit nearestHit)
		where ComponentType: Component
	{
		nearestHit = new RaycastHit();
		
		if(hits == null)
		{
			return null;
		}
		
		ComponentType nearestComponent = null;
		
		float minimumDistance = float.MaxValue;
		
		foreach(RaycastHit hit in hits)
		{
			// Searches the hit collider's transform and then each parent in turn.
			ComponentType component = GetComponentInAncestors<ComponentType>(hit.collider.transform);
			
			if(component != null && minimumDistance > hit.distance)
			{
				nearestComponent = component;
				minimumDistance = hit.distance;
				nearestHit = hit;
			}
		}
		
		return nearestComponent;
	}

	private ComponentType GetComponentInAncestors<ComponentType>(Transform transform)
		where ComponentType: Component
	{
		if(transform == null)
		{
			return null;
		}
		
		ComponentType component = transform.GetComponent<ComponentType>();
		
		if(component != null)
		{
			return component;
		}
		
		// The recursion ends at the root, whose parent is null.
		return GetComponentInAncestors<ComponentType>(transform.parent);
	}
	#endregion // Miscellaneous

	#region Messages

	private void EndListeningToFingerGestures()
	{
		if(throwBallGestureRecognizer == null)
		{
			return;
		}
		
		throwBallGestureRecognizer.OnGesture -= ThrowBallGestureRecognized;
	}

	#endregion // Messages
}
