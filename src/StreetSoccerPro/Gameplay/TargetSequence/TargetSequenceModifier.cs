/*
 * Applies per-stage tuning to a target sequence mode and to its target controller, so it stacks
 * with the difficulty settings. SetupGameplayMode scales the two timings that drive the respawn
 * cycle. SetupTargetController scales the target's size and movement timing, and may start it
 * moving. Both methods do nothing when passed null.
 */
using UnityEngine;


namespace StreetSoccerPro.Gameplay.TargetSequence
{
	/// <summary>
	/// Stage tuning applied as "Modifier" factors next to the "Difficulty" factors.
	/// </summary>
	public class TargetSequenceModifier : MonoBehaviour
	{
		#region Member Variables

		[SerializeField]
		private Vector3 targetSizeScale;

		[SerializeField]
		private float targetLifespanScale;

		[SerializeField]
		private bool movementEnabled;

		[SerializeField]
		private float movementDurationScale;

		#endregion

		#region Properties

		public Vector3 TargetSizeScale
		{
			get { return this.targetSizeScale; }
		}

		public float TargetLifespanScale
		{
			get { return this.targetLifespanScale; }
		}

		public bool MovementEnabled
		{
			get { return this.movementEnabled; }
		}

		public float MovementDurationScale
		{
			get { return this.movementDurationScale; }
		}

		#endregion

		#region Methods

		public void SetupGameplayMode(TargetSequenceGameplayMode mode)
		{
			if (mode == null)
			{
				return;
			}

			// For example, a scale of 0.5 halves both the time an unhit target stays up and the
			// wait after a hit before the next spawn.
			mode.TargetLifespan.SetFactor("Modifier", this.TargetLifespanScale);
			// The respawn timeout uses the lifespan scale as well.
			mode.TargetRespawnTimeout.SetFactor("Modifier", this.TargetLifespanScale);
		}

		public void SetupTargetController(TargetController targetController)
		{
			if (targetController == null)
			{
				return;
			}

			// A Vector3 factor lets each axis stretch on its own, unlike the difficulty factor,
			// which uses one value on all three axes.
			targetController.Scale.SetFactor("Modifier", this.TargetSizeScale);
			// Movement delay uses the duration scale.
			targetController.MovementController.MovementDelay.SetFactor("Modifier", this.MovementDurationScale);
			targetController.MovementController.MovementDuration.SetFactor("Modifier", this.MovementDurationScale);

			// With movement disabled, the delay and duration factors are still set, but this
			// method starts no movement.
			if (this.MovementEnabled)
			{
				targetController.MovementController.BeginMoving();
			}
		}

		#endregion
	}
}
