/*
 * Turns this transform to face a target point, the target's position plus LookAtOffset, either
 * snapping or easing toward it. Start always snaps once. After that, UpdateLookAt runs from Update
 * or LateUpdate according to timingLogic, or only when called from outside under Manual.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour {
	[SerializeField] private Transform target;
	[SerializeField] private bool instant;
	[SerializeField] private float damping = 6.0f;
	[SerializeField] private bool ignoreTargetRotation;
	[SerializeField] private Vector3 lookAtOffset;
	[SerializeField] TimingLogic timingLogic;

	public enum TimingLogic
	{
		Update,
		LateUpdate,
		Manual
	}

	public Transform Target
	{
		get { return target; }
		set { target = value; }
	}
	public bool Instant
	{
		get { return instant; }
	}
	public float Damping
	{
		get { return damping; }
		set { damping = value; }
	}
	public bool IgnoreTargetRotation
	{
		get { return ignoreTargetRotation; }
		set { ignoreTargetRotation = value; }
	}
	public Vector3 LookAtOffset
	{
		get { return lookAtOffset; }
		set { lookAtOffset = value; }
	}

	Vector3 UpVector
	{
		get
		{
			if (target == null || ignoreTargetRotation)
			{
				return Vector3.up;
			}

			// Uses the target's own up direction, so the view rolls with the target unless
			// IgnoreTargetRotation is set.
			return target.TransformDirection(Vector3.up);
		}
	}

	public virtual void Start ()
	{
		UpdateLookAtInstant();
	}
	
	public virtual void Update ()
	{
		if (timingLogic == TimingLogic.Update)
		{
			UpdateLookAt();
		}
	}

	public virtual void UpdateLookAt()
	{
		if (Target == null)
		{
			return;
		}

		// Instant has no setter, so the mode is fixed by the serialized field.
		if (Instant)
		{
			UpdateLookAtInstant();
		}
		else
		{
			UpdateLookAtSmooth();
		}
	}

	public void UpdateLookAtInstant()
	{
		if (Target == null)
		{
			return;
		}

		this.transform.LookAt(this.Target.transform.position + this.LookAtOffset, UpVector);
	}

	public void UpdateLookAtSmooth()
	{
		if (Target == null)
		{
			return;
		}
		// Look at and dampen the rotation
		var lookRotation = Quaternion.LookRotation(((this.Target.position + this.LookAtOffset) - this.transform.position).normalized, UpVector);
		
		// Fraction of the remaining rotation covered this frame: with damping 6 and a 0.02 second
		// frame, damp is 0.12; frames longer than 1/Damping snap fully.
		var damp = Mathf.Clamp01(Time.deltaTime * Damping);

		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, damp);
	}

	public virtual void LateUpdate () 
	{
		if (timingLogic == TimingLogic.LateUpdate)
		{
			UpdateLookAt();
		}
	}
}
