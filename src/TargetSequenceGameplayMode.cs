/*
 * Runs a single moving target through timed respawns while child TargetSequenceStage objects take
 * turns configuring it. BeginGameplay registers the score component and the target's hit handler.
 * BeginTargetSequence then applies the selected difficulty to target timing, goalie, defenders and
 * player positions, rewinds the stage enumerator, makes the first stage current and starts
 * RespawnTarget at once. RespawnTarget places the target at a random origin anchor, headed for the
 * destination anchor with the same index, activates it and reschedules itself after the target's
 * lifespan. A hit restarts the respawn with the respawn timeout and adds a score entry, and a
 * stage raising Cleared moves the sequence to the next stage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using StreetSoccerPro;
using StreetSoccerPro.EventArguments.Gameplay;
using StreetSoccerPro.Gameplay;
using StreetSoccerPro.Gameplay.TargetSequence;

[RequireComponent(typeof(TargetSequenceScoreComponent))]
public class TargetSequenceGameplayMode : GameplayMode
{
	#region Member Variables

	[SerializeField]
	private TargetController target;

	[SerializeField]
	private TargetAimAssistController targetAimAssist;

	/// <summary>
	/// Read only once, when TargetRespawnTimeout builds its attribute on first access.
	/// </summary>
	[SerializeField]
	private float targetRespawnTimeoutBase;

	private FloatLinearAttribute targetRespawnTimeout;

	/// <summary>
	/// Read only once, when TargetLifespan builds its attribute on first access.
	/// </summary>
	[SerializeField]
	private float targetLifespanBase;

	private FloatLinearAttribute targetLifespan;

	/// <summary>
	/// Paired by index with targetDestinationTransforms and with the positions captured in
	/// targetOriginReferencePositions.
	/// </summary>
	[SerializeField]
	private List<TargetAnchor> targetOriginTransforms;

	/// <summary>
	/// Anchor positions captured the first time they are read; SetupTargetTransforms offsets the
	/// anchors from these, and ResetAnchors puts them back.
	/// </summary>
	private List<Vector3> targetOriginReferencePositions;
	
	[SerializeField]
	private List<TargetAnchor> targetDestinationTransforms;
	
	private ChildComponentList<TargetSequenceStage> stages;
	private IEnumerator<TargetSequenceStage> currentStageEnumerator;
	
	[SerializeField]
	private ComboMultiplierConfig comboMultiplierConfig;

	#endregion

	#region Events

	public event Action<TargetSequenceEventArgs> ScoreEntryAdded;
	
	#endregion

	#region Properties

	public TargetController Target
	{
		get { return this.target; }
	}

	public TargetAimAssistController TargetAimAssist
	{
		get { return this.targetAimAssist; }
	}

	public float TargetRespawnTimeoutBase
	{
		get { return this.targetRespawnTimeoutBase; }
	}

	public FloatLinearAttribute TargetRespawnTimeout
	{
		get
		{
			if (this.targetRespawnTimeout == null)
			{
				this.targetRespawnTimeout = new FloatLinearAttribute();
				this.targetRespawnTimeout.BaseValue = this.TargetRespawnTimeoutBase;
			}

			return this.targetRespawnTimeout;
		}
	}

	public float TargetLifespanBase
	{
		get { return this.targetLifespanBase; }
	}

	public FloatLinearAttribute TargetLifespan
	{
		get
		{
			if (this.targetLifespan == null)
			{
				this.targetLifespan = new FloatLinearAttribute();
				this.targetLifespan.BaseValue = this.TargetLifespanBase;
			}

			return this.targetLifespan;
		}
	}

	public List<TargetAnchor> TargetOriginTransforms
	{
		get { return this.targetOriginTransforms; }
	}

	public List<Vector3> TargetOriginReferencePositions
	{
		get
		{
			// Built on first read from the anchors' current positions; SetupTargetTransforms reads
			// it before moving anchor 0, so every entry is an unmoved position.
			if (this.targetOriginReferencePositions == null)
			{
				this.targetOriginReferencePositions = new List<Vector3>();
				foreach (TargetAnchor anchor in this.TargetOriginTransforms)
				{
					this.targetOriginReferencePositions.Add(anchor.transform.position);
				}
			}

			return this.targetOriginReferencePositions;
		}
	}

	public TargetAnchor RandomTargetPositionTransform
	{
		get
		{
			if (this.TargetOriginTransforms.Count <= 0)
			{
				return null;
			}

			// Integer Random.Range excludes the upper bound, so with 4 anchors the index is 0 to
			// 3.
			int positionIndex = UnityEngine.Random.Range(0, this.TargetOriginTransforms.Count);
			return this.TargetOriginTransforms[positionIndex];
		}
	}

	public List<TargetAnchor> TargetDestinationTransforms
	{
		get { return this.targetDestinationTransforms; }
	}

	/// <summary>
	/// Checked by RespawnTarget after its first wait; a subclass returning false keeps the target
	/// from reappearing.
	/// </summary>
	public virtual bool IsTargetRespawnAllowed
	{
		get { return true; }
	}

	public ChildComponentList<TargetSequenceStage> Stages
	{
		get
		{
			if (this.stages == null)
			{
				this.stages = new ChildComponentList<TargetSequenceStage>(this.gameObject, false);
			}

			return this.stages;
		}
	}

	public IEnumerator<TargetSequenceStage> CurrentStageEnumerator
	{
		get
		{
			if (this.currentStageEnumerator == null)
			{
				// still need cast, unity for whatever reason is not registering generic nongeneric cast
				this.currentStageEnumerator = (IEnumerator<TargetSequenceStage>)this.Stages.Components.GetEnumerator();
			}

			return this.currentStageEnumerator;
		}
	}

	public TargetSequenceScoreComponent ScoreComponent
	{
		get
		{
			TargetSequenceScoreComponent scoreComponent = this.GetComponent<TargetSequenceScoreComponent>();
			scoreComponent.ComboCounter = this.GameplayController.ComboCounter;
			GameplayDifficultyConfig difficultyConfig = GameplayOptions.SharedOptions.GetSelectedDifficultyConfig(GameplayConfig.SharedConfig);
			scoreComponent.DifficultyConfig = difficultyConfig;
			return scoreComponent;
		}
	}

	public ComboMultiplierConfig ComboMultiplierConfig
	{
		get { return this.comboMultiplierConfig; }
	}

	#endregion

	#region Methods

	#region Setup

	public override void BeginGameplay(GameplayController gameplayController)
	{
		base.BeginGameplay(gameplayController);

		this.ScoreController.Components.Add(this.ScoreComponent);

		this.ComboCounter.MultiplierConfig = this.ComboMultiplierConfig;
		
		// The hit handler is attached before the sequence starts, so the first spawned target
		// already scores.
		this.BeginListeningToTargetEvents(target);

		this.BeginTargetSequence();
   }

	public virtual void BeginTargetSequence()
	{
		GameplayDifficultyConfig difficultyConfig = GameplayOptions.SharedOptions.GetSelectedDifficultyConfig(GameplayConfig.SharedConfig);

		// Lifespan and respawn timeout get a factor of 1/Modifier; a Modifier of 2 gives 0.5.
		this.TargetLifespan.SetFactor("Difficulty", 1.0f / difficultyConfig.Modifier);
		this.TargetRespawnTimeout.SetFactor("Difficulty", 1.0f / difficultyConfig.Modifier);

		this.SetupGoalieDifficulty(this.GameplayController.Goalie, difficultyConfig);

		this.SetupDefenderCoordinatorsDifficulty(this.GameplayController.DefenderCoordinators, difficultyConfig);

		this.SetupPlayerPositionController(this.Player.GetComponent<PlayerPositionController>(), difficultyConfig);

		this.CurrentStageEnumerator.Reset();

		this.SetupNextStage();

		// Started by name so that StopCoroutine("RespawnTarget") can stop it; a delay of 0 spawns
		// the first target without a timed wait.
		this.StartCoroutine("RespawnTarget", 0.0f);
	}

	private void SetupGoalieDifficulty(GoalieController goalie, GameplayDifficultyConfig difficultyConfig)
	{
		if (goalie == null || difficultyConfig == null)
		{
			return;
		}

		goalie.SetSpeedFactor("Difficulty", difficultyConfig.Modifier);
	}

	private void SetupDefenderCoordinatorsDifficulty(List<DefenderCoordinator> defenderCoordinators, GameplayDifficultyConfig difficultyConfig)
	{
		if (defenderCoordinators == null)
		{
			return;
		}

		// Defender timings get a factor of 1/(1+Modifier); a Modifier of 2 gives 1/3 for the
		// initial delay and the sortie interval.
		float difficultyModifier = 1.0f + difficultyConfig.Modifier;

		float invertedModifier = 1.0f / difficultyModifier;
		foreach (DefenderCoordinator defenderCoordinator in defenderCoordinators)
		{
			defenderCoordinator.InitialDelay.SetFactor("Difficulty", invertedModifier);
			defenderCoordinator.SortieInterval.SetFactor("Difficulty", invertedModifier);

			this.SetupDefender(defenderCoordinator.Defender, difficultyConfig);
		}
	}

	private void SetupDefender(DefenderController defender, GameplayDifficultyConfig difficultyConfig)
	{
		if (defender == null)
		{
			return;
		}

		float difficultyModifier = 1.0f + difficultyConfig.Modifier;

		float invertedModifier = 1.0f / difficultyModifier;
		defender.SortieDelay.SetFactor("Difficulty", invertedModifier);

		this.SetupMovementController(defender.MovementController, difficultyConfig);
	}

	private void SetupMovementController(AcceleratedMovementController movementController, GameplayDifficultyConfig difficultyConfig)
	{
		if (movementController == null)
		{
			return;
		}

		// Movement values get a factor of 1+Modifier, so a Modifier of 2 gives 3 for acceleration
		// and every speed.
		float difficultyModifier = 1.0f + difficultyConfig.Modifier;

		movementController.Acceleration.SetFactor("Difficulty", difficultyModifier);
		movementController.StartingSpeed.SetFactor("Difficulty", difficultyModifier);
		movementController.MinSpeed.SetFactor("Difficulty", difficultyModifier);
		movementController.MaxSpeed.SetFactor("Difficulty", difficultyModifier);
	}

	private void SetupPlayerPositionController(PlayerPositionController playerPositionController, GameplayDifficultyConfig difficultyConfig)
	{
		if (playerPositionController == null || difficultyConfig == null)
		{
			return;
		}
		
		playerPositionController.PlayerPositionDistanceFactor.SetFactor("Difficulty", difficultyConfig.Modifier);
	}

	public override void EndGameplay()
	{
		this.ComboCounter.MultiplierConfig = null;

		this.EndListeningToTargetEvents(target);

		this.TeardownCurrentStage();

		this.ResetAnchors();

		base.EndGameplay();
	}

	/// <summary>
	/// Returns every origin anchor to its captured reference position, undoing
	/// SetupTargetTransforms so the next session offsets from the original layout.
	/// </summary>
	private void ResetAnchors()
	{
		for (int anchorIndex = 0; anchorIndex < this.TargetOriginTransforms.Count; ++anchorIndex)
		{
			TargetAnchor anchor = this.TargetOriginTransforms[anchorIndex];
			anchor.transform.position = this.TargetOriginReferencePositions[anchorIndex];
		}
	}

	public virtual void EndTargetSequence()
	{
		// kill the target spawn coroutine
		this.StopCoroutine("RespawnTarget");

		// disable the target
		this.Target.gameObject.SetActive(false);

		// commit game completion no quit
		this.CommitGameplayCompletion(true);
	}

	/// <summary>
	/// Ends and unsubscribes the old stage before advancing; past the last stage no stage is set
	/// up, and gameplay is not ended here.
	/// </summary>
	private void SetupNextStage()
	{
		this.TeardownCurrentStage();

		bool moved = this.CurrentStageEnumerator.MoveNext();

		if (!moved)
		{
			return;
		}

		this.SetupCurrentStage();
	}

	private void TeardownCurrentStage()
	{
		TargetSequenceStage currentStage = this.CurrentStageEnumerator.Current;
		if (currentStage == null)
		{
			return;
		}

		currentStage.EndGameplay();
		currentStage.Cleared -= this.CurrentStageCleared;
	}

	private void SetupCurrentStage()
	{
		TargetSequenceStage currentStage = this.CurrentStageEnumerator.Current;
		if (currentStage == null)
		{
			return;
		}

		currentStage.Cleared += this.CurrentStageCleared;

		currentStage.BeginGameplay(this);
	}

	/// <summary>
	/// Cleared events from any stage other than the current one are ignored, so a stage that is no
	/// longer current cannot move the sequence ahead.
	/// </summary>
	public void CurrentStageCleared(TargetSequenceStage stage)
	{
		if (stage == null || !stage.Equals(this.CurrentStageEnumerator.Current))
		{
			return;
		}

		this.SetupNextStage();
	}

	private void SetupTargetController(TargetController targetController)
	{
		TargetSequenceStage currentStage = this.currentStageEnumerator.Current;
		if (currentStage == null || targetController == null)
		{
			return;
		}

		// attach attribute based on the difficulty
		GameplayDifficultyConfig difficultyConfig = GameplayOptions.SharedOptions.GetSelectedDifficultyConfig(GameplayConfig.SharedConfig);
		// Target scale gets 1/Modifier on every axis, and movement delay and duration get the same
		// factor (0.5 at a Modifier of 2), before the current stage configures the target further.
		float invertedModifier = 1.0f / difficultyConfig.Modifier;
		targetController.Scale.SetFactor("Difficulty", new Vector3(invertedModifier, invertedModifier, invertedModifier));
		targetController.MovementController.MovementDelay.SetFactor("Difficulty", invertedModifier);
		targetController.MovementController.MovementDuration.SetFactor("Difficulty", invertedModifier);

		currentStage.SetupTargetController(targetController);
	}

	private void SetupTargetAimAssist(TargetAimAssistController targetAimAssistController)
	{
		if (targetAimAssistController == null)
		{
			return;
		}
		
		GameplayDifficultyConfig difficultyConfig = GameplayOptions.SharedOptions.GetSelectedDifficultyConfig(GameplayConfig.SharedConfig);
		targetAimAssistController.AssistScale.SetFactor("Difficulty", difficultyConfig.AimAssistModifier);
	}
	#endregion

	#region Target Controller

	public virtual void BeginListeningToTargetEvents(TargetController targetController)
	{
		if (targetController == null)
		{
			return;
		}

		targetController.CollidedWithBall += this.TargetControllerCollidedWithBall;
	}

	public override void TargetControllerCollidedWithBall(object sender, TargetEventArgs args)
	{
		base.TargetControllerCollidedWithBall(sender, args);

		// Stopping the pending lifespan timeout first lets the hit replace it, so the target
		// returns after TargetRespawnTimeout instead of when its lifespan would have run out. A
		// stop by name only affects coroutines started by name, which is why every start here uses
		// the name.
		this.StopCoroutine("RespawnTarget");
		this.StartCoroutine("RespawnTarget", this.TargetRespawnTimeout.CompositeValue);

		ScoreComponentEntry entry = this.ScoreComponent.AddEntry(args);
		this.NotifyEvent(this.ScoreEntryAdded, new TargetSequenceEventArgs(this, args, entry));
	}
	
	public virtual void EndListeningToTargetEvents(TargetController targetController)
	{
		if (targetController == null)
		{
			return;
		}

		targetController.CollidedWithBall -= this.TargetControllerCollidedWithBall;
	}

	#endregion

	#region Special Coroutines

	/// <summary>
	/// Waits delay seconds, then keeps waiting in steps of delay while a defender attacks or the
	/// player is being hit, and only then spawns. It ends by starting a fresh copy of itself with
	/// the lifespan, so a target that is not hit respawns when that time runs out.
	/// </summary>
	public IEnumerator RespawnTarget(float delay)
	{
		yield return new WaitForSeconds(delay);

		if (!this.IsTargetRespawnAllowed)
		{
			yield break;
		}

		while (this.GameplayController.AnyDefenderAttacking || this.GameplayController.Player.IsBeingHit)
		{
			yield return new WaitForSeconds(delay);
		}

		// Must run before SetupTargetTransforms, which reads the target's scale, including the
		// difficulty factor set here.
		this.SetupTargetController(this.Target);

		// setup the target aim assist reference scale
		SetupTargetAimAssist(this.TargetAimAssist);

		// update position references
		this.SetupTargetTransforms();

		// randomly pick an initial transform
		TargetAnchor targetPositionAnchor = this.RandomTargetPositionTransform;

		if (targetPositionAnchor != null)
		{
			// choose a new position if necessary
			targetPositionAnchor.Choose();

			Transform targetPositionTransform = targetPositionAnchor.transform;

			// set the target position
			this.Target.transform.position = targetPositionTransform.position;

			// setup target movement
			this.Target.MovementController.CancelMoving();
			this.Target.MovementController.FromTransform = targetPositionTransform;
			// The destination is the anchor in TargetDestinationTransforms at the same index as
			// the chosen origin.
			this.Target.MovementController.ToTransform = this.GetDestinationTransform(targetPositionTransform);
		}

		// activate the target
		this.Target.gameObject.SetActive(true);

		// once again, start the target timeout coroutine
		this.StartCoroutine("RespawnTarget", this.TargetLifespan.CompositeValue);
	}

	/// <summary>
	/// Moves each origin anchor from its captured position using the target's radius times its x
	/// scale; for example, a radius of 0.5 at scale 0.5 passes 0.25.
	/// </summary>
	private void SetupTargetTransforms() 
	{
		for (int transformIndex = 0; transformIndex < this.TargetOriginTransforms.Count; ++transformIndex)
		{
			TargetAnchor anchor = this.TargetOriginTransforms[transformIndex];
			anchor.transform.position = anchor.GetAnchoredPosition(this.TargetOriginReferencePositions[transformIndex], this.target.ReferenceCollider.radius * this.target.Scale.CompositeValue.x);
		}
	}

	/// <summary>
	/// Finds the origin anchor's index and returns the destination at that index, or null when the
	/// transform is not an origin anchor; the destination list needs an entry for every origin
	/// index.
	/// </summary>
	public Transform GetDestinationTransform(Transform positionTransform)
	{
		int anchorIndex = this.TargetOriginTransforms.IndexOf(positionTransform.GetComponent<TargetAnchor>());
		if (anchorIndex < 0 || anchorIndex >= this.TargetOriginTransforms.Count)
		{
			return null;
		}

		return this.TargetDestinationTransforms[anchorIndex].transform;
	}

	#endregion
	#endregion
}
