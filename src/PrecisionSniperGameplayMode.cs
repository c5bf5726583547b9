using UnityEngine;
using System;

/// <summary>
/// Limited throws: each hit gives a throw back, and a bullseye gives two.
/// </summary>
public class PrecisionSniperGameplayMode : TargetSequenceGameplayMode {
	
	[SerializeField]
	int startingMaxNumberOfThrows;
	
	public int StartingMaxNumberOfThrows {
		
		get { return startingMaxNumberOfThrows; }
		
	}

	int bonusNumberOfThrows;
	
	public int BonusNumberOfThrows {
		
		get { return bonusNumberOfThrows; }
		
	}

	int numberOfThrows;
	
	public int NumberOfThrows {
		
		get { return numberOfThrows; }
		
	}
	
	public int MaxNumberOfThrows {
		
		get {
			
			return StartingMaxNumberOfThrows + BonusNumberOfThrows;
			
		}
		
	}
	
	public int NumberOfThrowsRemaining {
		
		get { return MaxNumberOfThrows - NumberOfThrows; }
		
	}
	
	public bool IsOutOfThrows {
		
		// With 5 starting throws, 6 taken and 2 bonus, 1 throw is left.
		get { return NumberOfThrowsRemaining <= 0; }
		
	}
	
	// Updates number of throws remaining event.
	public event Action<PrecisionSniperGameplayMode> ThrowsAdvanced;
	
	public override bool IsTargetRespawnAllowed {
		
		get { return !IsOutOfThrows; }
		
	}
	
	int numberOfHits;
	
	public int NumberOfHits {
		
		get { return numberOfHits; }
		
	}
	
	public override void BeginGameplay(GameplayController gameplayController) {
		
		base.BeginGameplay(gameplayController);
		
		BeginListeningToScoreEvents();
		BeginListeningToPlayerEvents();
		
	}
	
	public override void EndGameplay() {
		
		EndListeningToScoreEvents();
		EndListeningToPlayerEvents();

		base.EndGameplay();
		
	}
	
	public override void BeginTargetSequence() {
		
		base.BeginTargetSequence();
		
		// Counters reset per sequence, so bonus throws do not carry over.
		numberOfThrows = 0;
		bonusNumberOfThrows = 0;
		numberOfHits = 0;
		
	}
	
	// Score.
	
	void BeginListeningToScoreEvents() {
		
		// Can't modify the settings of a nonexistent score.
		if (ScoreController == null) {
			
			return;
			
		}

		ScoreController.HitAdded += ScoreControllerHitAdded;
		ScoreController.ThrowAdded += ScoreControllerThrowAdded;
		
	}
	
	public void ScoreControllerHitAdded(ScoreController score, bool bullseye) {
		
		// Register hit.
		waitingForHitOrMiss = false;
		numberOfHits++;

		// Increment count.
		bonusNumberOfThrows++;
		
		// Handle bullseyes.
		if (bullseye) {

			bonusNumberOfThrows++;

		}
		
		// End target sequence if the max number of throws has been reached and the targets will respawn.
		CancelInvoke("EndTargetSequence");
		// A hit ends the sequence after 0.1 s when throws are out, replacing the later end set up
		// by the throw.
		if (IsOutOfThrows) {

			CancelInvoke("EndTargetSequence");
			Invoke("EndTargetSequence", 0.1f);
		
		}
		
		// Notify the number of throws advanced event.
		this.NotifyEvent<PrecisionSniperGameplayMode>(ThrowsAdvanced, this);

	}
	
	public void ScoreControllerThrowAdded(ScoreController score) {
		
		// Register throw.
		numberOfThrows++;

		// End target sequence if the max number of throws has been reached and the targets are not mobile.
		if (IsOutOfThrows) {
			
			CancelInvoke("EndTargetSequence");
			// Waits for the last ball's flight, so its hit can still award bonus throws and cancel
			// this end.
			Invoke("EndTargetSequence", Player.ThrowDuration);
			
		}
		
		// Notify the number of throws advanced event.
		this.NotifyEvent<PrecisionSniperGameplayMode>(ThrowsAdvanced, this);

	}
	
	void EndListeningToScoreEvents() {
		
		// Can't modify the settings of a nonexistent score.
		if (ScoreController == null) {
			
			return;
			
		}

		ScoreController.HitAdded -= ScoreControllerHitAdded;
		ScoreController.ThrowAdded -= ScoreControllerThrowAdded;

	}
	
	// Player.
	
	bool waitingForHitOrMiss;
	
	void BeginListeningToPlayerEvents() {
		
		var player = GameplayController.Player;

		// Can't modify the settings of a nonexistent player.
		if (player == null) {
			
			return;
			
		}
		
		player.PerformedThrow += PlayerPerformedThrow;
		player.ReadyForNextThrow += PlayerReadyForNextThrow;
		
	}
	
	public void PlayerPerformedThrow(object sender, PlayerEventArgs args) {
		
		waitingForHitOrMiss = true;
		
	}
	
	public void PlayerReadyForNextThrow(object sender, PlayerEventArgs args) {
		
		// Handle player throw miss.
		if (!waitingForHitOrMiss) {
			
			return;
			
		}
		
		waitingForHitOrMiss = false;

		// Reset combo counter.
		ComboCounter.EndSequence();
		
	}
	
	void EndListeningToPlayerEvents() {
		
		var player = GameplayController.Player;
		
		// Can't modify the settings of a nonexistent player.
		if (player == null) {
			
			return;
			
		}
		
		player.PerformedThrow -= PlayerPerformedThrow;
		player.ReadyForNextThrow -= PlayerReadyForNextThrow;

	}

}
