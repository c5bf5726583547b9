using UnityEngine;
using System;

public class GameplayMode : MonoBehaviour {
	
	// The title.
	[SerializeField]
	string title;
	
	public string Title {
		
		get { return title; }
		
	}
	
	// The description.
	[SerializeField]
	string description;
	
	public string Description {
		
		get { return description; }
		
	}
	
	// The config index.
	[SerializeField]
	int configIndex;
	
	public int ConfigIndex {
		
		get { return configIndex; }
		
	}
	
	// The gameplay began event.
	public event Action<GameplayMode> GameplayStarted;
	
	// The gameplay ended event.
	public event Action<GameplayMode> GameplayEnded;
	
	// The gameplay completion committed event.
	public event Action<GameplayMode, bool> GameplayCompletionCommitted;
	
	// The gameplay controller.
	GameplayController gameplayController;
	
	public GameplayController GameplayController {
		
		get { return gameplayController; }
		
	}
	
	// The player.
	public PlayerController Player {
		
		get {
			
			// Can't retrieve a player from a nonexistent gameplay controller.
			if (GameplayController == null) {
				
				return null;
				
			}
			
			return GameplayController.Player;
			
		}
		
	}
	
	// The score controller.
	public ScoreController ScoreController {
		
		get {
			
			// Can't retrieve a score controller from a nonexistent gameplay controller.
			if (GameplayController == null) {
				
				return null;
				
			}
			
			return GameplayController.ScoreController;
			
		}
		
	}
	
	// The combo counter.
	public ComboCounter ComboCounter {
		
		get {
			
			// Can't retrieve a combo counter from a nonexistent gameplay controller.
			if (GameplayController == null) {
				
				return null;
				
			}

			return GameplayController.ComboCounter;

		}
		
	}
	
	// The config.
	public GameplayModeConfig Config {
		
		get {
			
			var gameplayConfig = GameplayConfig.SharedConfig;
			
			return gameplayConfig.GetModeConfig(configIndex);
			
		}
		
	}
	
	// Is gameplay playing?
	bool gameplayBegan;
	
	public bool GameplayBegan {
		
		get { return gameplayBegan; }
		
	}
	
	// Is the latest score a new highscore?
	public bool NewHighscore { set; get; }
	
	/// <summary>
	/// The controller must be saved first, because Player and ScoreController read it.
	/// </summary>
	public virtual void BeginGameplay(GameplayController gameplayController) {
		
		// Save the gameplay controller.
		this.gameplayController = gameplayController;
		
		// Allow the player to throw.
		Player.Playing = true;
		
		gameplayBegan = true;
		
		this.NotifyEvent<GameplayMode>(GameplayStarted, this);
		
	}
	
	public virtual void EndGameplay() {
		
		// Don't end gameplay twice.
		if (!gameplayBegan) {

			return;

		}
		
		// Disallow the user from throwing.
		Player.Playing = false;
		
		gameplayBegan = false;
		
		var gameplayOptions = GameplayOptions.SharedOptions;
		// The score is floored before comparing, so 99.9 counts as 99.
		var score = Mathf.FloorToInt(ScoreController.Total);
		
		// Only the mode that ends the match keeps its highscore; a submode's end only stops its play.
		if (GameplayController.GameplayMode == this) {
			
			// Check if this was a highscore.
			var highscore = GameplayStatistics.MainStatistics.GetHighestScore(gameplayOptions.SelectedModeIndex);
			
			// A tie with the stored score is not a new highscore.
			NewHighscore = score > highscore;
			
			// Update highscore statistics.
			GameplayStatistics.MainStatistics.SetHighestScore(gameplayOptions.SelectedModeIndex, score);
			
		}
		
		this.NotifyEvent<GameplayMode>(GameplayEnded, this);
		
	}
	
	// Invokes an event with one argument, if it has subscribers.
	public void NotifyEvent<T>(Action<T> action, T arg) {
		
		if (action != null) {
			
			action(arg);
			
		}
		
	}
	
	/// <summary>
	/// Raises the event only; the subscriber decides when gameplay ends.
	/// </summary>
	public virtual void CommitGameplayCompletion(bool success) {
		
		// Notify the gameplay completion committed event.
		this.NotifyEvent<GameplayMode, bool>(GameplayCompletionCommitted, this, success);

	}
	
	// Invokes an event with two arguments, if it has subscribers.
	public void NotifyEvent<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2) {
		
		if (action != null) {
			
			action(arg1, arg2);
			
		}
		
	}
	
	public virtual void TargetControllerCollidedWithBall(object sender, TargetEventArgs args) {
		
		// Increment combo.
		this.ComboCounter.AddHit();
		
		// Update score.
		this.ScoreController.AddHit(args.Bullseye);
		
		// Update statistics.
		var ball = args.BallController;
		var statistics = GameplayStatistics.MainStatistics;
		var player = ball.Owner;
		
		// Counts hits per animation name of the owner's last throw.
		statistics.SetNumberOfThrows(player.LastThrowAnimationName,
			statistics.GetNumberOfThrows(player.LastThrowAnimationName) + 1
		);
		
	}
	
}
