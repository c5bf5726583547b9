/*
 * Moves a transform from one point to another over time along a tweening curve, after an optional
 * delay. BeginMoving schedules CommitMovementBeginning through Invoke, which records the start and
 * end positions, places the transform at progress zero and raises MovementBegan. Each Update then
 * advances elapsed time and shifts the transform by the change in the tweened position. Once the
 * duration is reached it calls EndMoving. CancelMoving stops without moving the transform further
 * and raises MovementCanceled.
 */
using System;
using UnityEngine;

public class MovementController : MonoBehaviour
{
	[SerializeField] private Transform fromTransform;
	[SerializeField] private Transform toTransform;
	[SerializeField] private float movementDelayBase;
	private FloatLinearAttribute movementDelay;
	[SerializeField] private float movementDurationBase;
	private FloatLinearAttribute movementDuration;
	[SerializeField] private Transform controlledTransform;
	[SerializeField] private bool alwaysUpdateMovementOffset;

	[SerializeField] Tweening.Function tweeningFunction;

	public event Action<MovementController> MovementBegan;
	public event Action<MovementController> MovementEnded;
	public event Action<MovementController> MovementCanceled;

	private bool movementStarted;
	private float elapsed;

	private Vector3 fromPosition;
	private Vector3 toPosition;

	public Transform FromTransform
	{
		get { return fromTransform; }
		set { fromTransform = value; }
	}

	public Transform ToTransform
	{
		get { return toTransform; }
		set { toTransform = value; }
	}

	public float MovementDelayBase
	{
		get { return movementDelayBase; }
		set { movementDelayBase = value; }
	}
	public FloatLinearAttribute MovementDelay
	{
		get
		{
			if (movementDelay == null)
			{
				movementDelay = new FloatLinearAttribute();
				// The base value is copied only when the attribute is first created, so later
				// changes to MovementDelayBase do not reach it.
				movementDelay.BaseValue = MovementDelayBase;
			}

			return movementDelay;
		}
	}
	public float MovementDurationBase
	{
		get { return movementDurationBase; }
		set { movementDurationBase = value; }
	}
	public FloatLinearAttribute MovementDuration
	{
		get
		{
			if (movementDuration == null)
			{
				movementDuration = new FloatLinearAttribute();
				movementDuration.BaseValue = MovementDurationBase;
			}

			return movementDuration;
		}
	}
	public Transform ControlledTransform
	{
		get
		{
			if (controlledTransform == null)
			{
				controlledTransform = this.transform;
			}

			return controlledTransform;
		}
		set { controlledTransform = value; }
	}
	public bool AlwaysUpdateMovementOffset
	{
		get { return alwaysUpdateMovementOffset; }
		set { alwaysUpdateMovementOffset = value; }
	}
	public Tweening.Function TweeningFunction
	{
		get { return tweeningFunction; }
	}
	public bool MovementStarted
	{
		get { return movementStarted; }
	}
	private Vector3 ComputeFromPosition()
	{
		if (FromTransform == null)
		{
			return ControlledTransform.position;
		}

		return FromTransform.position;
	}
	private Vector3 ComputeToPosition()
	{
		if (ToTransform == null)
		{
			return ControlledTransform.position;
		}

		return ToTransform.position;
	}

	public void Update()
	{
		UpdateMovement();
	}

	public virtual void BeginMoving()
	{
		if (movementStarted)
		{
			return;
		}

		// At the moment, can only process one movement at a time.
		CancelInvoke("CommitMovementBeginning");
		// Clearing any pending call first leaves at most one scheduled start, using the delay's
		// composite value at the time of this call.
		Invoke("CommitMovementBeginning", MovementDelay.CompositeValue);
	}

	public void CommitMovementBeginning()
	{
		if (movementStarted)
		{
			return;
		}

		movementStarted = true;
		elapsed = 0;

		// A null FromTransform or ToTransform falls back to the controlled transform's current
		// position.
		fromPosition = ComputeFromPosition();
		toPosition = ComputeToPosition();

		UpdateMovementOffset();

		if (MovementBegan != null)
		{
			MovementBegan(this);
		}
	}
		
	private void UpdateMovementOffset()
	{
		ControlledTransform.position = GetDesiredPosition();
	}
		
	Vector3 GetDesiredPosition()
	{
		// Progress is elapsed divided by the composite duration; for example, 0.5 seconds into a 2
		// second move gives 0.25.
		return Tweening.GetValue(TweeningFunction, fromPosition, toPosition, elapsed / MovementDuration.CompositeValue);
	}

	public void UpdateMovement()
	{
		if (movementStarted == false)
		{
			return;
		}

		if (AlwaysUpdateMovementOffset)
		{
			toPosition = ComputeToPosition();
		}

		var previousPosition = GetDesiredPosition();

		float duration = MovementDuration.CompositeValue;
		// Clamping stops progress at 1: with duration 2, elapsed 1.9 and a 0.2 second frame,
		// elapsed becomes 2 and the move ends this frame.
		elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0, duration);

		var nextPosition = GetDesiredPosition();
		var deltaPosition = nextPosition - previousPosition;


		// Adding only the delta, rather than setting the position, keeps any other movement
		// applied to the transform during the move.
		ControlledTransform.position += deltaPosition;


		if (elapsed >= duration)
		{
			EndMoving();
		}
	}

	public void EndMoving()
	{
		if (movementStarted == false)
		{
			return;
		}

		// Snapping to toPosition removes any drift left by accumulating deltas.
		ControlledTransform.position = toPosition;

		movementStarted = false;

		if (MovementEnded != null)
		{
			MovementEnded(this);
		}
	}

	public void CancelMoving()
	{
		if (movementStarted == false)
		{
			return;
		}

		// The transform stays wherever it was; only the flag and the event change.
		movementStarted = false;

		if (MovementCanceled != null)
		{
			MovementCanceled(this);
		}
	}
}
