using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Maps one swipe direction to one shot type; each instance adds a single handler, so several
/// instances cover several directions.
/// </summary>
public class ShotInputController : InputController {
	
	// Shot animation name.
	[SerializeField]
	string shotAnimationName;
	
	public string ShotAnimationName {
		
		get { return shotAnimationName; }
		
	}
	
	// Shot type name.
	[SerializeField]
	string shotTypeName;
	
	public string ShotTypeName {
		
		get { return shotTypeName; }
		
	}
	
	// Swipe direction.
	[SerializeField]
	FingerGestures.SwipeDirection swipeDirection;
	
	public FingerGestures.SwipeDirection SwipeDirection {
		
		get { return swipeDirection; }
		
	}
	
	// Shot offset.
	[SerializeField]
	Vector3 shotOffset;
	
	public Vector3 ShotOffset {
		
		get { return shotOffset; }
		
	}
	
	// Shot velocity scale.
	[SerializeField]
	float shotVelocityScale;
	
	public float ShotVelocityScale {
		
		get { return shotVelocityScale; }
		
	}
	
	// Shot length scale.
	[SerializeField]
	float shotLengthScale;
	
	public float ShotLengthScale {
		
		get { return shotLengthScale; }
		
	}
	
	// Min impulse magnitude.
	[SerializeField]
	float minImpulseMagnitude;
	
	public float MinImpulseMagnitude {
		
		get { return minImpulseMagnitude; }
		
	}
	
	// Max impulse magnitude.
	[SerializeField]
	float maxImpulseMagnitude;
	
	public float MaxImpulseMagnitude {
		
		get { return maxImpulseMagnitude; }
		
	}
	
	// Straight shot velocity threshold.
	[SerializeField]
	float straightShotVelocityThreshold;
	
	public float StraightShotVelocityThreshold {
		
		get { return straightShotVelocityThreshold; }
		
	}
	
	// Straight shot length threshold.
	[SerializeField]
	float straightShotLengthThreshold;
	
	public float StraightShotLengthThreshold {
		
		get { return straightShotLengthThreshold; }
		
	}
	
	// The throw recognized event.
	public event Action<InputControllerEventArgs> ThrowRecognized;
	
	public bool IsShotTypeUnlocked {
		
		get {
			
			return CustomizationController.SharedController.IsShotTypeUnlocked(ShotTypeName);
			
		}
		
	}
	
	public override void SetupFingerSwipeHandlers(Dictionary<FingerGestures.SwipeDirection, InputController.FingerSwipeHandler> handlers) {
		
		handlers[SwipeDirection] = FingerSwiped;
		
	}
	
	// Performs a shot based on the swipe.
	void FingerSwiped(SwipeGesture gesture) {
		
		// Make sure the user has unlocked this shot type.
		if (!IsShotTypeUnlocked) {
			
			return;
			
		}
		
		// Retrieve the finger position.
		var finger = gesture.Fingers[0];
		var fingerPosition = finger.Position;
		
		// Create a ray from the finger.
		var fingerRay = GameplayCamera.ScreenPointToRay(fingerPosition);
		
		// Retrieve the velocity.
		var velocity = gesture.Velocity * ShotVelocityScale;
		
		// Calculate the length.
		var swipeDelta = new Vector2(
			(fingerPosition.x - finger.StartPosition.x) / Screen.width,
			(fingerPosition.y - finger.StartPosition.y) / Screen.height
		);
		// Deltas are divided by screen size first, so a swipe across the full width gives length 1
		// times ShotLengthScale whatever the resolution.
		var length = swipeDelta.magnitude * ShotLengthScale;
		
		// Calculate the throw direction and length.
		RaycastHit hit;
		// Returns null when the ray hits no InputRaycastTarget, and PerformThrow then drops the
		// swipe without raising ThrowRecognized.
		var throwInputCalculator = GetThrowInputCalculator(fingerRay,
			ShotOffset, velocity, length,
			out hit
		);
		if (throwInputCalculator != null) {
			
			throwInputCalculator.AnimationName = ShotAnimationName;
			
		}
		
		// Perform the throw.
		PerformThrow(throwInputCalculator, hit);

	}
	
	// Returns a throw input calculator if a target is hit.
	ThrowInputCalculator GetThrowInputCalculator(Ray fingerRay, Vector3 offset,
		float impulseVelocityFactor, float impulseLengthFactor, out RaycastHit hit
	) {
		
		// All hits along the ray are kept, because targets, aim zones and defenders can overlap
		// the same ray and each is looked up separately below.
		var fingerHits = Physics.RaycastAll(fingerRay);

		var fingerNearestComponent = this.GetNearestComponentInRaycastHits<InputRaycastTarget>(fingerHits, out hit);
		
		// Can't act upon unkown components.
		if (fingerNearestComponent == null) {
			
			return null;
			
		}
		
		// The impulse is clamped between the min and max magnitudes set just below, whatever the
		// swipe speed and length.
		var throwInputCalculator = new ClampedThrowInputCalculator(hit.point, offset,
			impulseVelocityFactor, impulseLengthFactor
		);
		throwInputCalculator.MinImpulseMagnitude = MinImpulseMagnitude;
		throwInputCalculator.MaxImpulseMagnitude = MaxImpulseMagnitude;
		
		// Check if this will be a straight throw.
		var isStraightThrow =
			impulseVelocityFactor >= StraightShotVelocityThreshold &&
			impulseLengthFactor >= StraightShotLengthThreshold;
		
		// Attempt assisted targeting if a defender was hit, but a target was not.
		RaycastHit targetHit;
		var targetNearestComponent = this.GetNearestComponentInRaycastHits<TargetController>(fingerHits, out targetHit);
		
		RaycastHit defenderHit;
		var defenderNearestComponent = this.GetNearestComponentInRaycastHits<DefenderController>(fingerHits, out defenderHit);
		
		// Assistance needs a fast and long swipe: both factors must reach their straight-shot
		// thresholds.
		if (defenderNearestComponent != null && targetNearestComponent == null && isStraightThrow) {
			
			SetupAssistedThrow(throwInputCalculator, hit.point);
			
		}
		
		// Attempt assisted targeting if the aim of a target is hit, but the target is not hit.
		RaycastHit aimHit;
		var aimNearestComponent = this.GetNearestComponentInRaycastHits<TargetAimAssistController>(fingerHits, out aimHit);
		
		// Applies only when no defender is hit, so the defender rule above and this one never both
		// run for the same swipe.
		if (defenderNearestComponent == null && aimNearestComponent != null && isStraightThrow) {
			
			SetupAssistedThrow(throwInputCalculator, aimNearestComponent.GetAssistedAim(hit.point));
			
		}
		
		// Attempt assisted targeting if the target is hit, but the aim is not hit.
		if (targetNearestComponent != null && aimNearestComponent == null && isStraightThrow) {
			
			// When both this and the aim rule apply, this one runs last and the target becomes the
			// raw hit point.
			SetupAssistedThrow(throwInputCalculator, hit.point);
			
		}

		return throwInputCalculator;
		
	}
	
	// Setup the input caculator to direct the shot towards the target.
	void SetupAssistedThrow(ThrowInputCalculator throwInputCalculator, Vector3 target) {
		
		// The offset is cleared and gravity turned off so the ball flies straight at the target
		// instead of arcing.
		throwInputCalculator.Target = target;
		throwInputCalculator.Offset = Vector3.zero;
		throwInputCalculator.IgnoreGravity = true;
		
	}
	
	// Executes a shot.
	void PerformThrow(ThrowInputCalculator throwInputCalculator, RaycastHit hit) {
		
		// Disallow nulls.
		if (throwInputCalculator == null) {
			
			return;
			
		}
		
		// Notify the throw recognition event.
		this.NotifyEvent<InputControllerEventArgs>(ThrowRecognized, new InputControllerEventArgs(this, hit));
		
		// Have the player perform a throw.
		Player.Throw(throwInputCalculator);
		
	}
	
}
