/*
 * One stage of a target sequence. Between BeginGameplay and EndGameplay it counts hits from the
 * gameplay mode's ScoreController and raises Cleared when the count first reaches
 * NumberOfHitsToClear. On BeginGameplay its TargetSequenceModifier sets up the mode, and the stage
 * applies its editor settings: player position configs and distance factor, whether goalie and
 * defenders are active, and speed factors for the goalie, defender timing and defender movement.
 * Every factor is set under the "Stage" key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using StreetSoccerPro.Gameplay.TargetSequence;

[RequireComponent(typeof(TargetSequenceModifier))]
public class TargetSequenceStage : MonoBehaviour
{
    // To be set in editor.
    [SerializeField]
    private int numberOfHitsToClear;

    // To be set in editor.
    [SerializeField]
    private List<PlayerPositionConfig> playerPositionConfigs;

    // To be set in editor.
    [SerializeField]
    private float playerPositionDistanceFactor;

    // To be set in editor.
    [SerializeField]
    private bool goalieActive;

    // To be set in editor.
    [SerializeField]
    private float goalieSpeedUpFactor;

    // To be set in editor.
    [SerializeField]
    private bool defendersActive;

    /// <summary>
    /// Hits counted since the last BeginGameplay; only HitAdded events received while subscribed
    /// increase it.
    /// </summary>
    private int numberOfHits;
    private TargetSequenceGameplayMode gameplayMode;

    public event Action<TargetSequenceStage> Cleared;

    public int NumberOfHitsToClear
    {
        get
        {
            return numberOfHitsToClear;
        }
    }

    public List<PlayerPositionConfig> PlayerPositionConfigs
    {
        get
        {
            return playerPositionConfigs;
        }
        set
        {
            playerPositionConfigs = value;
        }
    }

    public float PlayerPositionDistanceFactor
    {
        get
        {
            return playerPositionDistanceFactor;
        }
        set
        {
            playerPositionDistanceFactor = value;
        }
    }

    public bool GoalieActive
    {
        get
        {
            return goalieActive;
        }
        set
        {
            goalieActive = value;
        }
    }

    public float GoalieSpeedUpFactor
    {
        get
        {
            return goalieSpeedUpFactor;
        }
    }

    public bool DefendersActive
    {
        get
        {
            return defendersActive;
        }
    }

    public int NumberOfHits
    {
        get
        {
            return numberOfHits;
        }
    }

    public bool IsCleared
    {
        get
        {
            return (NumberOfHits >= NumberOfHitsToClear);
        }
    }

    public TargetSequenceModifier Modifier
    {
        get
        {
            return GetComponent<TargetSequenceModifier>();
        }
    }

    public TargetSequenceGameplayMode GameplayMode
    {
        get
        {
            return gameplayMode;
        }
    }

    /// <summary>
    /// The mode must be stored before subscribing, because BeginListeningToScoreEvents reads
    /// GameplayMode. The hit count restarts at 0 for each run.
    /// </summary>
    public void BeginGameplay(TargetSequenceGameplayMode mode)
    {
        gameplayMode = mode;
        numberOfHits = 0;
        BeginListeningToScoreEvents();
        SetupGameplayMode();
    }

    /// <summary>
    /// Unsubscribes before clearing the mode, because the handler can only be removed through
    /// GameplayMode.ScoreController.
    /// </summary>
    public void EndGameplay()
    {
        EndListeningToScoreEvents();
        gameplayMode = null;
    }

    private void BeginListeningToScoreEvents()
    {
        if (GameplayMode == null)
        {
            return;
        }

        GameplayMode.ScoreController.HitAdded += GameplayModeScoreControllerHitAdded;
    }

    /// <summary>
    /// Cleared fires only on the hit that crosses the threshold: with NumberOfHitsToClear 3 it
    /// fires on the third hit and not on the fourth. With a threshold of 0 or less, the stage
    /// counts as cleared before any hit and Cleared never fires.
    /// </summary>
    public void GameplayModeScoreControllerHitAdded(ScoreController score, bool bullseye)
    {
        bool wasCleared = IsCleared;
        numberOfHits++;
        if (!wasCleared && IsCleared)
        {
            NotifyEvent(Cleared, this);
        }
    }

    private void NotifyEvent<T>(Action<T> handler, T arg)
    {
        if (handler != null)
        {
            handler.Invoke(arg);
        }
    }

    private void EndListeningToScoreEvents()
    {
        if (GameplayMode == null)
        {
            return;
        }

        GameplayMode.ScoreController.HitAdded -= GameplayModeScoreControllerHitAdded;
    }

    public void SetupTargetController(TargetController targetController)
    {
        if (Modifier == null || targetController == null)
        {
            return;
        }

        Modifier.SetupTargetController(targetController);
    }

    public void SetupGameplayMode()
    {
        // Needs a stored mode, so it does nothing before BeginGameplay or after EndGameplay.
        if (Modifier == null || GameplayMode == null)
        {
            return;
        }

        Modifier.SetupGameplayMode(GameplayMode);

        GameplayController gameplayController = GameplayMode.GameplayController;
        SetupPlayerPositions(gameplayController.Player.GetComponent<PlayerPositionController>());

        gameplayController.IsGoalieActive = GoalieActive;
        SetupGoalie(gameplayController.Goalie);

        gameplayController.AreDefendersActive = DefendersActive;
        SetupDefenderCoordinators(gameplayController.DefenderCoordinators);
    }

    private void SetupPlayerPositions(PlayerPositionController playerPositionController)
    {
        if (playerPositionController == null)
        {
            return;
        }

        // The player position controller gets this list by reference, so later changes to the
        // list's contents show up there too.
        playerPositionController.Configs = PlayerPositionConfigs;
        playerPositionController.PlayerPositionDistanceFactor.SetFactor("Stage", PlayerPositionDistanceFactor);
    }

    public void SetupGoalie(GoalieController goalie)
    {
        if (goalie == null)
        {
            return;
        }

        // GoalieSpeedUpFactor is an increase over normal speed: 0.25 gives a factor of 1.25, and 0
        // gives 1.
        float factor = 1f + GoalieSpeedUpFactor;
        goalie.SetSpeedFactor("Stage", factor);
    }

    public void SetupDefenderCoordinators(List<DefenderCoordinator> defenderCoordinators)
    {
        if (defenderCoordinators == null)
        {
            return;
        }
        
        // Use a reciprocal because the defenders are sped up by reducing pauses, and moving in isn't considered a pause.
        float goalieFactor = 1f + GoalieSpeedUpFactor;
        // With a speed-up of 0.25 this is 1 / 1.25 = 0.8, so timing values get 0.8 while the
        // movement values below get 1.25.
        float factor = (1f / goalieFactor);
        foreach (DefenderCoordinator defenderCoordinator in defenderCoordinators)
        {
            defenderCoordinator.InitialDelay.SetFactor("Stage", factor);
            defenderCoordinator.SortieInterval.SetFactor("Stage", factor);
            SetupDefender(defenderCoordinator.Defender);
        }
    }

    public void SetupDefender(DefenderController defender)
    {
        if (defender == null)
        {
            return;
        }

        SetupMovementController(defender.MovementController);
    }

    public void SetupMovementController(AcceleratedMovementController movementController)
    {
        if (movementController == null)
        {
            return;
        }

        // All four movement values of each defender share the goalie's factor, e.g. a speed-up of
        // 0.25 applies 1.25 to acceleration and to every speed bound.
        float factor = 1f + GoalieSpeedUpFactor;
        movementController.Acceleration.SetFactor("Stage", factor);
        movementController.StartingSpeed.SetFactor("Stage", factor);
        movementController.MinSpeed.SetFactor("Stage", factor);
        movementController.MaxSpeed.SetFactor("Stage", factor);
    }
}
