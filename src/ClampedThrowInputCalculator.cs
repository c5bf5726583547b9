/*
 * Builds a throw impulse aimed from the ball toward Target and shifted by Offset. Its strength is
 * scaled by the square root of Velocity plus Length, after that sum is clamped between the minimum
 * and maximum.
 */
using UnityEngine;

public class ClampedThrowInputCalculator : ThrowInputCalculator
{
	public ClampedThrowInputCalculator(Vector3 target, Vector3 offset, float velocity, float length)
		: base(target, offset, velocity, length)
	{
		MinImpulseMagnitude = 0f;
		MaxImpulseMagnitude = float.MaxValue;
	}
	
	// Properties
	public float MinImpulseMagnitude { get; set; }
	public float MaxImpulseMagnitude { get; set; }
	
	public override Vector3 GetImpulse(BallController ballController)
	{
		Vector3 finalDirection = Target - ballController.transform.position;
		
		float effectiveImpulseMagnitude = Mathf.Clamp(Velocity + Length, MinImpulseMagnitude,MaxImpulseMagnitude);
		// The square root gives a final scale of sqrt(effective * Max). For example, Velocity +
		// Length = 9 and Max = 16 gives ratio 0.75, so the direction is scaled by 12.
		float impulseMagnitudeRatio = Mathf.Sqrt(effectiveImpulseMagnitude / MaxImpulseMagnitude);
		
		return (finalDirection.normalized + Offset) * MaxImpulseMagnitude * impulseMagnitudeRatio;
	}
}
