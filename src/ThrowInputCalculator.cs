using UnityEngine;

/// <summary>
/// Holds where and how hard to throw; the ball applies it through CalculateThrow.
/// </summary>
public class ThrowInputCalculator {
	
	public string AnimationName { get; set; }
	
	public Vector3 Target { get; set; }
	
	public Vector3 Offset { get; set; }
	
	public float Velocity { get; set; }
	
	public float Length { get; set; }
	
	// Should gravity be ignored?
	public bool IgnoreGravity { get; set; }
	
	public ThrowInputCalculator(Vector3 target, Vector3 offset,
		float velocity, float length
	) {
		
		Target = target;
		Offset = offset;
		Velocity = velocity;
		Length = length;
		
	}
	
	/// <summary>
	/// Gravity is set before the impulse, so an assisted throw starts flying straight on its first
	/// step.
	/// </summary>
	public void CalculateThrow(BallController ballController) {
		
		// Ignore gravity, if need be.
		ballController.RigidBody.useGravity = !IgnoreGravity;
		
		// Apply an impulse, ignoring rigid body mass.
		ballController.RigidBody.AddForce(
			GetImpulse(ballController),
			ForceMode.Impulse
		);
		
	}
	
	// Returns the impulse to use, in order to reach the target in a nice trajectory.
	public virtual Vector3 GetImpulse(BallController ballController) {
		
		var force = Target - ballController.transform.position;
		// Velocity and length add up to the magnitude; for example 3 + 2 gives 5 along the aim
		// direction.
		var magnitude = Velocity + Length;
		// The offset is added to the unit direction before scaling, so (0, 0.2, 0) lifts the shot
		// by a fifth of the magnitude.
		return (force.normalized + Offset) * magnitude;

	}
	
}
