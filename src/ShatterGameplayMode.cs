/*
 * Runs a staged target-clearing mode. Child ShatterGameplayStage objects are walked in order
 * through one shared enumerator, and only the current stage has its targets active and wired to
 * ball hits. A hit on a current target is forwarded by its stage to this mode, which scores it
 * through TargetSequenceScoreComponent and raises ScoreEntryAdded. When the stage then finds none
 * of its targets still active, it raises AllTargetsDestroyed, and the mode schedules
 * SetupNextStage after StageTransitionDelay. Each stage switch waits until no defender is
 * attacking and the player is not being hit, and gameplay is committed as completed once the
 * enumerator runs past the last stage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using StreetSoccerPro;
using StreetSoccerPro.EventArguments.Gameplay;
using StreetSoccerPro.Gameplay.TargetSequence;

[RequireComponent(typeof(Timer))]
[RequireComponent(typeof(TargetSequenceScoreComponent))]
public class ShatterGameplayMode : GameplayMode
{
	#region Member Variables

	/// <summary>
	/// Seconds passed to Invoke between the last target of a stage going inactive and the next
	/// stage being set up.
	/// </summary>
	[SerializeField]
	private float stageTransitionDelay;

	/// <summary>
	/// Handed to the combo counter for the length of a session and cleared again in EndGameplay.
	/// </summary>
	[SerializeField]
	private ComboMultiplierConfig comboMultiplierConfig;

	#endregion
	
	#region Events

	#endregion
	
	#region Properties

	public float StageTransitionDelay
	{
		get { return this.stageTransitionDelay; }
	}

	public ComboMultiplierConfig ComboMultiplierConfig
	{
		get { return this.comboMultiplierConfig; }
	}

	/// <summary>
	/// Cached so that the stage loop in SetupCurrentStage and the stage enumerator work from one
	/// list.
	/// </summary>
	private ChildComponentList<ShatterGameplayStage> stages;
	public ChildComponentList<ShatterGameplayStage> Stages
	{
		get
		{
			if (this.stages == null)
			{
				this.stages = new ChildComponentList<ShatterGameplayStage>(this.gameObject, false);
			}

			return this.stages;
		}
	}

	/// <summary>
	/// Created once and kept, so its position is the mode's current stage; BeginGameplay and
	/// EndGameplay rewind it with Reset instead of replacing it.
	/// </summary>
	private IEnumerator<ShatterGameplayStage> currentStageEnumerator;
	public IEnumerator<ShatterGameplayStage> CurrentStageEnumerator
	{
		get
		{
			if (this.currentStageEnumerator == null)
			{
				// still need cast, unity for whatever reason is not registering generic nongeneric cast
				this.currentStageEnumerator = (IEnumerator<ShatterGameplayStage>)this.Stages.Components.GetEnumerator();
			}

			return this.currentStageEnumerator;
		}
	}

	public event Action<TargetSequenceEventArgs> ScoreEntryAdded;

	/// <summary>
	/// Each read fetches the component again and refreshes its combo counter and the currently
	/// selected difficulty config, so an entry added through it uses the values in effect at that
	/// moment.
	/// </summary>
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

	#endregion

	#region Properties - Components

	public Timer Timer
	{
		get { return this.GetComponent<Timer>(); }
	}

	#endregion

	#region Properties - Direct Accessors

	public float TimeElapsed
	{
		get { return this.Timer.Elapsed; }
	}

	#endregion

	#region Methods

	#region Setup

	public override void BeginGameplay(GameplayController gameplayController)
	{
		base.BeginGameplay(gameplayController);

		this.BeginListeningToPlayerEvents();

		this.ScoreController.Components.Add(this.ScoreComponent);

		this.ComboCounter.MultiplierConfig = this.ComboMultiplierConfig;

		// Set to 1 for the session and back to 0 in EndGameplay; TimeElapsed reads from this same
		// timer.
		this.Timer.TimeScale = 1.0f;

		// Rewound before SetupNextStage so that its MoveNext lands on the first stage; with no
		// stages the session completes at once.
		this.CurrentStageEnumerator.Reset();

		this.SetupNextStage();
	}

	/// <summary>
	/// Coroutine that yields one frame at a time while any defender is attacking or the player is
	/// being hit, then makes the stage under the enumerator current and sets every other stage
	/// inactive.
	/// </summary>
	private IEnumerator SetupCurrentStage()
	{
		while (this.GameplayController.AnyDefenderAttacking || this.GameplayController.Player.IsBeingHit)
		{
			yield return 0;
		}

		foreach (ShatterGameplayStage stage in this.Stages)
		{
			// Set before SetCurrent, which reads GameplayMode to reach the GameplayController.
			stage.GameplayMode = this;
			// Removing the handler before possibly adding it leaves exactly one subscription on
			// the current stage and none on the others, however often this loop runs.
			stage.AllTargetsDestroyed -= this.CurrentStageAllTargetsDestroyed;

			bool stageCurrent = stage.Equals(this.CurrentStageEnumerator.Current);
			stage.SetCurrent(stageCurrent);

			if (stageCurrent)
			{
				stage.AllTargetsDestroyed += this.CurrentStageAllTargetsDestroyed;
			}
		}
	}

	/// <summary>
	/// Ignores the event when a stage switch is already scheduled, so repeated reports from one
	/// stage advance only once, and when the sender is no longer the current stage.
	/// </summary>
	public void CurrentStageAllTargetsDestroyed(object sender, ShatterGameplayModeEventArgs args)
	{
		if (this.IsInvoking("SetupNextStage") || !args.Stage.Equals(this.CurrentStageEnumerator.Current))
		{
			return;
		}

		this.Invoke("SetupNextStage", this.StageTransitionDelay);
	}

	/// <summary>
	/// Advances the shared enumerator; past the last stage the session is committed as completed
	/// with true, otherwise the stage setup coroutine starts.
	/// </summary>
	private void SetupNextStage()
	{
		bool moved = this.CurrentStageEnumerator.MoveNext();

		if (!moved)
		{
			this.CommitGameplayCompletion(true);

			return;
		}

		this.StartCoroutine(this.SetupCurrentStage());
	}

	public override void EndGameplay()
	{
		this.EndListeningToPlayerEvents();

		// A pending stage change must not run after the end.
		this.CancelInvoke("SetupNextStage");

		this.CurrentStageEnumerator.Reset();

		this.Timer.TimeScale = 0.0f;

		this.ComboCounter.MultiplierConfig = null;

		base.EndGameplay();
	}

	#endregion

	#region Event Handlers

	#region TargetController

	/// <summary>
	/// Base handling runs first; then the hit becomes a score entry, and ScoreEntryAdded
	/// subscribers receive this mode, the raw hit and that entry.
	/// </summary>
	public override void TargetControllerCollidedWithBall(object sender, TargetEventArgs args)
	{
		base.TargetControllerCollidedWithBall(sender, args);

		ScoreComponentEntry entry = this.ScoreComponent.AddEntry(args);

		this.NotifyEvent(this.ScoreEntryAdded, new TargetSequenceEventArgs(this, args, entry));
	}

	#endregion

	#region Player

	/// <summary>
	/// With no player nothing is subscribed, and EndListeningToPlayerEvents returns just as early.
	/// </summary>
	private void BeginListeningToPlayerEvents()
	{
		PlayerController player = this.GameplayController.Player;
		if (player == null)
		{
			return;
		}

		player.PerformedThrow += this.PlayerPerformedThrow;
	}

	/// <summary>
	/// A throw closes the current combo sequence on the counter.
	/// </summary>
	public void PlayerPerformedThrow(object sender, PlayerEventArgs args)
	{
		this.ComboCounter.EndSequence();
	}

	private void EndListeningToPlayerEvents()
	{
		PlayerController player = this.GameplayController.Player;
		if (player == null)
		{
			return;
		}

		player.PerformedThrow -= this.PlayerPerformedThrow;
	}

	#endregion

	#region Coach

	#endregion

	#endregion

	#endregion
}

public class ShatterGameplayModeEventArgs : EventArgs
{
	#region Constructors

	public ShatterGameplayModeEventArgs(ShatterGameplayStage stage)
	{
		this.Stage = stage;
	}

	#endregion

	#region Properties

	public ShatterGameplayStage Stage { get; set; }

	#endregion
}

/// <summary>
/// One set of targets, together with the player positions and defender setting that apply while it
/// is current; it reports when none of its targets remain active.
/// </summary>
public class ShatterGameplayStage : MonoBehaviour
{
	#region Member Variables

	[SerializeField]
	private List<TargetController> targets;

	[SerializeField]
	private List<PlayerPositionConfig> playerPositionConfigs;

	/// <summary>
	/// Applied to the player's PlayerPositionController under the "Stage" key while this stage is
	/// current.
	/// </summary>
	[SerializeField]
	private float playerPositionDistanceFactor;

	[SerializeField]
	private bool areDefendersActive;

	#endregion

	#region Events

	/// <summary>
	/// EventHandler here is the delegate nested at the end of this class, not System.EventHandler,
	/// so handlers receive ShatterGameplayModeEventArgs naming this stage.
	/// </summary>
	public event EventHandler AllTargetsDestroyed;

	#endregion

	#region Properties

	public List<TargetController> Targets
	{
		get { return this.targets; }
	}

	/// <summary>
	/// True as soon as one target's object is active in the hierarchy; an empty list gives false.
	/// </summary>
	public bool IsAnyTargetActive
	{
		get
		{
			foreach (TargetController target in this.Targets)
			{
				if (target.gameObject.activeInHierarchy)
				{
					return true;
				}
			}

			return false;
		}
	}

	public List<PlayerPositionConfig> PlayerPositionConfigs
	{
		get { return this.playerPositionConfigs; }
		set { this.playerPositionConfigs = value; }
	}

	public float PlayerPositionDistanceFactor
	{
		get { return this.playerPositionDistanceFactor; }
		set { this.playerPositionDistanceFactor = value; }
	}

	public bool AreDefendersActive
	{
		get { return this.areDefendersActive; }
	}

	public ShatterGameplayMode GameplayMode { get; set; }

	#endregion

	#region Methods

	#region Setup

	/// <summary>
	/// Activates or deactivates every target and moves the ball-hit subscription with it. Only the
	/// current stage then pushes its player positions and defender setting to the controller and
	/// turns the goalie off. A null target list returns before any of that happens.
	/// </summary>
	public void SetCurrent(bool current)
	{
		if (this.Targets == null)
		{
			return;
		}
		
		foreach (TargetController target in this.Targets)
		{
			target.CollidedWithBall -= this.TargetCollidedWithBall;

			target.gameObject.SetActive(current);

			if (current)
			{
				target.CollidedWithBall += this.TargetCollidedWithBall;
			}
		}

		GameplayController gameplayController = this.GameplayMode.GameplayController;
		if (current && gameplayController != null)
		{
			// Player must exist here; SetupPlayerPositions itself guards only against a missing
			// PlayerPositionController.
			this.SetupPlayerPositions(gameplayController.Player.GetComponent<PlayerPositionController>());

			gameplayController.AreDefendersActive = this.AreDefendersActive;
			gameplayController.IsGoalieActive = false;
		}
	}

	/// <summary>
	/// Reads PlayerPositionConfigs[0], so a stage needs at least one config; the player is placed
	/// at that first config's position.
	/// </summary>
	private void SetupPlayerPositions(PlayerPositionController playerPositionController)
	{
		if (playerPositionController == null)
		{
			return;
		}

		playerPositionController.Configs = this.PlayerPositionConfigs;
		playerPositionController.PlayerPositionDistanceFactor.SetFactor("Stage", this.PlayerPositionDistanceFactor);
		playerPositionController.SetCurrentPlayerPosition(this.PlayerPositionConfigs[0].PlayerPosition);
	}

	#endregion

	#region Event Handlers

	/// <summary>
	/// Scoring goes through the mode first; the active check afterwards decides whether this hit
	/// finished the stage.
	/// </summary>
	public void TargetCollidedWithBall(object sender, TargetEventArgs args)
	{
		this.GameplayMode.TargetControllerCollidedWithBall(sender, args);

		if (!this.IsAnyTargetActive)
		{
			this.NotifyEvent(this.AllTargetsDestroyed, new ShatterGameplayModeEventArgs(this));
		}
	}

	#endregion

	/// <summary>
	/// Skips raising the event when nothing is subscribed.
	/// </summary>
	private void NotifyEvent(EventHandler handler, ShatterGameplayModeEventArgs args)
	{
		if (handler != null)
		{
			handler(this, args);
		}
	}

	#endregion

	#region Delegates

	public delegate void EventHandler(object sender, ShatterGameplayModeEventArgs args);

	#endregion
}
