using UnityEngine;

[RequireComponent(typeof(Timer))]
public class QuickSniperGameplayMode : TargetSequenceGameplayMode {
	
	// The sequence timer.
	[SerializeField]
	Timer sequenceTimer;
	
	public Timer SequenceTimer {
		
		get { return sequenceTimer; }
		
	}

	// The bullseye time bonus.
	[SerializeField]
	float bullseyeTimeBonus;
	
	public float BullseyeTimeBonus {
		
		get { return bullseyeTimeBonus; }
		
	}

	public Timer Timer {
		
		get { return GetComponent<Timer>(); }
		
	}

	public float TimeLeft {
		
		// Adding negative elapsed time in the bullseye bonus raises this value.
		get { return Timer.TimeoutInterval - Timer.Elapsed; }
		
	}
	
	public bool IsOutOfTime {
		
		get { return TimeLeft <= 0f; }
		
	}
	
	public override bool IsTargetRespawnAllowed {
		
		get { return !IsOutOfTime; }
		
	}
	
	public override void BeginGameplay(GameplayController gameplayController) {
		
		base.BeginGameplay(gameplayController);
		
		// The timer only runs while gameplay is active; EndGameplay sets its scale back to 0.
		Timer.TimeScale = 1f;
		
		BeginListeningToTimerEvents();
		
		BeginListeningToComboTimerEvents();
		
	}
	
	void BeginListeningToTimerEvents() {
		
		// Can't modify the settings of a nonexistent timer.
		if (Timer == null) {
			
			return;
			
		}
		
		Timer.Expired += TimerExpired;

	}
	
	public void TimerExpired(object sender, TimerEventArgs args) {

		// End the target sequence.
		EndTargetSequence();

	}
	
	public override void EndGameplay() {

		EndListeningToTimerEvents();
		
		EndListeningToComboTimerEvents();
		
		Timer.TimeScale = 0f;

		base.EndGameplay();
		
	}
	
	void EndListeningToTimerEvents() {
		
		// Can't modify the settings of a nonexistent timer.
		if (Timer == null) {
			
			return;
			
		}
		
		Timer.Expired -= TimerExpired;

	}
	
	public override void TargetControllerCollidedWithBall(object sender, TargetEventArgs args) {
		
		// Base routine.
		base.TargetControllerCollidedWithBall(sender, args);
		
		// Reset time.
		SequenceTimer.Reset();

		// Add bonus time for bullseye.
		if (args.Bullseye) {
			
			Timer.AddElapsedTime(-BullseyeTimeBonus);
			
		}
		
	}
	
	// Combo timer.
	
	void BeginListeningToComboTimerEvents() {
		
		// Can't modify the settings of a nonexistent combo timer.
		if (SequenceTimer == null) {
			
			return;
			
		}

		SequenceTimer.Expired += SequenceTimerExpired;

	}
	
	public void SequenceTimerExpired(object sender, TimerEventArgs args) {
		
		// End combo sequence.
		ComboCounter.EndSequence();
		
	}
	
	void EndListeningToComboTimerEvents() {
		
		// Can't modify the settings of a nonexistent combo timer.
		if (SequenceTimer == null) {
			
			return;
			
		}
		
		SequenceTimer.Expired -= SequenceTimerExpired;
		
	}

}
