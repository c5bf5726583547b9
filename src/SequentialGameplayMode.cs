using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays several gameplay modes in sequence.
/// </summary>
[RequireComponent(typeof(Timer))]
public class SequentialGameplayMode : GameplayMode {
	
	// The submodes.
	[SerializeField]
	List<GameplayMode> submodes;
	
	public List<GameplayMode> Submodes {
		
		get { return submodes; }
		
	}
	
	// The current submode enumerator.
	IEnumerator<GameplayMode> currentSubmodeEnumerator;
	
	public IEnumerator<GameplayMode> CurrentSubmodeEnumerator {
		
		get {
			
			if (currentSubmodeEnumerator == null) {
				
				// Built once and reused; Reset at each begin restarts it from the first submode.
				currentSubmodeEnumerator = Submodes.GetEnumerator();
				
			}
			
			return currentSubmodeEnumerator;
			
		}
		
	}
	
	// The duration before switching to the next submode.
	[SerializeField]
	float submodeSwitchDelay;
	
	public float SubmodeSwitchDelay {
		
		get { return submodeSwitchDelay; }
		
	}

	public Timer Timer {
		
		get { return GetComponent<Timer>(); }
		
	}
	
	public override void BeginGameplay(GameplayController gameplayController) {

		base.BeginGameplay(gameplayController);

		Timer.TimeScale = 1f;
		
		// Restart gameplay submodes.
		CurrentSubmodeEnumerator.Reset();

		SetupNextSubmode();

	}
	
	void SetupNextSubmode() {
		
		// Cleanup current submode.
		TeardownCurrentSubmode();
		
		// Try to setup next submode.
		if (!CurrentSubmodeEnumerator.MoveNext()) {
			
			return;
			
		}
		
		// Setup the activated submode.
		SetupCurrentSubmode();
		
	}
	
	void TeardownCurrentSubmode() {
		
		// Obtain the current submode.
		var submode = CurrentSubmodeEnumerator.Current;
		
		// Can't proceed on a nonexistent submode.
		if (submode == null) {
			
			return;
			
		}
		
		// Stop the gameplay.
		submode.EndGameplay();
		
		// Unregister from completion event.
		submode.GameplayCompletionCommitted -= CurrentSubmodeGameplayCompletionCommitted;
		
		// Check if this is the last submode to finish.
		if (submode.Equals(submodes[submodes.Count - 1])) {
			
			CommitGameplayCompletion(true);

		}
		
	}
	
	void SetupCurrentSubmode() {
		
		// Obtain the submode.
		var submode = CurrentSubmodeEnumerator.Current;
		
		// Can't proceed on a nonexistent submode.
		if (submode == null) {
			
			return;
			
		}
		
		// Register for completion event.
		submode.GameplayCompletionCommitted += CurrentSubmodeGameplayCompletionCommitted;
		
		// Start the gameplay.
		submode.BeginGameplay(GameplayController);
		
	}
	
	public void CurrentSubmodeGameplayCompletionCommitted(GameplayMode submode, bool success) {
		
		// Can't proceed on a nonexistent submode or a submode that is different than the current submode.
		if (submode == null || !submode.Equals(CurrentSubmodeEnumerator.Current)) {
			
			return;
			
		}
		
		// A failed submode ends the whole sequence as a failure.
		if (!success) {
			
			CommitGameplayCompletion(false);
			
			return;
			
		}

		// Setup the next submode after a delay.
		CancelInvoke("SetupNextSubmode");
		Invoke("SetupNextSubmode", SubmodeSwitchDelay);
		
	}
	
	public override void EndGameplay() {

		Timer.TimeScale = 0f;
		
		// Drop a pending switch, and stop the running submode without committing its completion.
		CancelInvoke("SetupNextSubmode");
		
		var submode = CurrentSubmodeEnumerator.Current;
		
		if (submode != null) {
			
			submode.GameplayCompletionCommitted -= CurrentSubmodeGameplayCompletionCommitted;
			submode.EndGameplay();
			
		}

		base.EndGameplay();
		
	}

}
