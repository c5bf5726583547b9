/*
 * Turns one target hit into a ScoreComponentEntry whose Total collects named offsets and factors.
 * These are linear accuracy points, an optional bullseye bonus, ball speed points, an optional
 * bouncing-shot bonus, then the combo and difficulty factors. AddEntry runs these steps in a fixed
 * order and appends the entry to Entries. Each step returns early when its input is missing, which
 * leaves that part out. The owning mode sets ComboCounter and DifficultyConfig each time it reads
 * the component.
 */
using UnityEngine;

namespace StreetSoccerPro.Gameplay.TargetSequence
{
	public class TargetSequenceScoreComponent : ScoreComponent
	{
		#region Member Variables

		[SerializeField]
		private float minLinearPoints;
		
		[SerializeField]
		private float maxLinearPoints;

		[SerializeField]
		private float bullseyeBonusPoints;

		[SerializeField]
		private float referenceBallSpeed;

		[SerializeField]
		private float referenceBallSpeedPoints;

		[SerializeField]
		private float bouncingShotPoints;

		#endregion

		#region Properties

		public ComboCounter ComboCounter { get; set; }

		public GameplayDifficultyConfig DifficultyConfig { get; set; }

		#endregion

		#region Methods

		public ScoreComponentEntry AddEntry(TargetEventArgs args)
		{
			if (args == null)
			{
				return null;
			}

			ScoreComponentEntry entry = new ScoreComponentEntry();

			this.SetupEntryLinearPoints(entry, args);
			this.SetupEntryBullseyeBonusPoints(entry, args);
			this.SetupEntryBallSpeedPoints(entry, args);
			this.SetupEntryBouncingShotPoints(entry, args);
			this.SetupEntryMultiplier(entry, args);

			this.Entries.Add(entry);
			
			return entry;
		}

		private void SetupEntryLinearPoints(ScoreComponentEntry entry, TargetEventArgs args)
		{
			if (args.TargetController == null || args.TargetController.ReferenceCollider == null)
			{
				return;
			}

			// store target transform information
			SphereCollider colliderRef = args.TargetController.ReferenceCollider;
			Transform colliderTransform = colliderRef.transform;

			// Cast to Vector2 drops local z, so accuracy is measured in the target's face plane, in the
			// collider's own units like its radius.
			Vector2 contactOffset = colliderTransform.InverseTransformPoint(args.ContactPoint);
			float contactMagnitude = contactOffset.magnitude;
			float colliderRadius = colliderRef.radius;
			
			// Contact at the centre gives weight 1 and the maximum points; contact at or beyond
			// the radius gives weight 0 and the minimum. Example: offset 0.25, radius 0.5, min 10,
			// max 50 gives weight 0.5 and 30 points.
			float contactWeight = 1.0f - Mathf.Clamp01(contactMagnitude / colliderRadius);
			float linearPoints = Mathf.Lerp(this.minLinearPoints, this.maxLinearPoints, contactWeight);

			entry.Total.SetOffset("LinearPoints", linearPoints);
		}

		private void SetupEntryBullseyeBonusPoints(ScoreComponentEntry entry, TargetEventArgs args)
		{
			if (!args.Bullseye)
			{
				return;
			}

			entry.Total.SetOffset("BullseyeBonusPoints", this.bullseyeBonusPoints);
		}

		private void SetupEntryBallSpeedPoints(ScoreComponentEntry entry, TargetEventArgs args)
		{
			if (args.BallController == null)
			{
				return;
			}

			float ballSpeed = args.BallController.RigidBody.velocity.magnitude;
			// Speed is capped at the reference: a ball speed of 15 against a reference of 30 earns
			// half of referenceBallSpeedPoints, and any speed of 30 or more earns all of them.
			float speedWeight = Mathf.Clamp01(ballSpeed / this.referenceBallSpeed);
			float points = this.referenceBallSpeedPoints * speedWeight;

			entry.Total.SetOffset("BallSpeedPoints", points);
		}

		private void SetupEntryBouncingShotPoints(ScoreComponentEntry entry, TargetEventArgs args)
		{
			BallController ballController = args.BallController;
			if (ballController == null || !ballController.BouncingShot)
			{
				return;
			}

			entry.Total.SetOffset("BouncingShotPoints", this.bouncingShotPoints);
		}

		/// <summary>
		/// Both factors are set only when a ComboCounter is present, so without one the entry
		/// carries neither the combo factor nor the difficulty factor.
		/// </summary>
		private void SetupEntryMultiplier(ScoreComponentEntry entry, TargetEventArgs args)
		{
			if (this.ComboCounter == null)
			{
				return;
			}

			entry.Total.SetFactor("ComboMultiplier", this.ComboCounter.Multiplier);
			entry.Total.SetFactor("DifficultyScoreModifier", this.DifficultyConfig.ScoreModifier);
		}
		#endregion
	}
}
