/*
 * Serializable settings for bending a chain that runs from firstTransform to lastTransform, plus
 * internal working state; Unity serializes the public tuning fields but not the internal ones.
 */
using System;
using UnityEngine;

[Serializable]
public class BendingSegment
{
	public Transform firstTransform;
	public Transform lastTransform;
	public float thresholdAngleDifference;
	public float bendingMultiplier = 0.6f;
	public float maxAngleDifference = 30;
	public float maxBendingAngle = 80;
	public float responsiveness = 5;

	internal float angleH;
	internal float angleV;
	internal Vector3 dirUp;
	internal Vector3 referenceLookDir;
	internal Vector3 referenceUpDir;
	internal int chainLength;
	internal Quaternion[] origRotations;
}
