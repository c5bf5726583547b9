/*
 * Runs the goalie's saving behaviour. Each throw by the bound player schedules TrySaving after a
 * random reaction delay. TrySaving plays a randomly chosen save intro for the current side. When
 * the intro finishes, the matching handler starts the loop clip, records the outro, and schedules
 * StopSaving after a random save duration. When the outro finishes, the goalie returns to idle.
 * Clip names are composed as base name, then side suffix, then phase suffix. The
 * animation-finished table and TrySaving depend on that shared scheme.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum GoaliePosition
{
	Lower,
	Middle,
	Upper,
}

[RequireComponent(typeof(AnimationController))]
public class GoalieController : MonoBehaviour 
{
	/// <summary>
	/// For example, a base name "save_low" with the left and intro suffixes becomes
	/// "save_low_L_intro".
	/// </summary>
	public const string LeftSideAnimationSuffix  = "_L";
	public const string RightSideAnimationSuffix = "_R";
	
	public const string IntroAnimationSuffix = "_intro";
	public const string LoopAnimationSuffix  = "_loop";
	public const string OutroAnimationSuffix = "_outro";

	#region Fields

	[SerializeField]
	private string idleAnimationName;

	[SerializeField]
	private FloatLinearAttribute minReactionDelay;
	[SerializeField]
	private FloatLinearAttribute maxReactionDelay;

	[SerializeField]
	private FloatLinearAttribute minSaveDuration;
	[SerializeField]
	private FloatLinearAttribute maxSaveDuration;

	[SerializeField]
	private string lowerSavingAnimationName;
	[SerializeField]
	private string middleSavingAnimationName;
	[SerializeField]
	private string upperSavingAnimationName;
	
	/// <summary>
	/// Holds the base names only. The side suffix is appended when a save is chosen.
	/// </summary>
	private List<string> savingAnimations;

	/// <summary>
	/// Appended to the chosen base name in TrySaving. Handlers exist only for the left and right
	/// suffixes. GoaliePositionController sets it from the chosen anchor.
	/// </summary>
	[SerializeField]
	private string savingSide;

	private delegate void AnimationEventHandler();

	#endregion // Fields

	/// <summary>
	/// Receives the same delay factor as the four timing attributes in SetSpeedFactor.
	/// </summary>
	private FloatLinearAttribute transitionAnimationSpeed = new FloatLinearAttribute();
	private Dictionary<string, AnimationEventHandler> animationFinishedHandlers;
	
	/// <summary>
	/// Set when a loop starts, so StopSaving knows which outro belongs to the current save. It is
	/// null until the first intro finishes.
	/// </summary>
	private string savingOutroAnimationName;

	private PlayerController player;
	
	#region Properties

	public string IdleAnimationName
	{
		get { return idleAnimationName; }
	}

	public string LowerSavingAnimationName
	{
		get { return lowerSavingAnimationName; }
	}
	
	public string MiddleSavingAnimationName
	{
		get { return middleSavingAnimationName; }
	}

	public string UpperSavingAnimationName
	{
		get { return upperSavingAnimationName; }
	}

	public string LowerLeftSavingAnimationName
	{
		get { return LowerSavingAnimationName + LeftSideAnimationSuffix; }
	}
	
	public string MiddleLeftSavingAnimationName
	{
		get { return MiddleSavingAnimationName + LeftSideAnimationSuffix; }
	}
	
	public string UpperLeftSavingAnimationName
	{
		get { return UpperSavingAnimationName + LeftSideAnimationSuffix; }
	}

	public string LowerRightSavingAnimationName
	{
		get { return LowerSavingAnimationName + RightSideAnimationSuffix; }
	}
	
	public string MiddleRightSavingAnimationName
	{
		get { return MiddleSavingAnimationName + RightSideAnimationSuffix; }
	}

	public string UpperRightSavingAnimationName
	{
		get { return UpperSavingAnimationName + RightSideAnimationSuffix; }
	}

	public List<string> SavingAnimations
	{
		get
		{
			if(savingAnimations == null)
			{
				savingAnimations = new List<string>();
				
				savingAnimations.Add(LowerSavingAnimationName);
				savingAnimations.Add(MiddleSavingAnimationName);
				savingAnimations.Add(UpperSavingAnimationName);
			}

			return savingAnimations;
		}
	}

	public FloatLinearAttribute MinReactionDelay
	{
		get { return minReactionDelay; }
	}
	
	public FloatLinearAttribute MaxReactionDelay
	{
		get { return maxReactionDelay; }
	}
	
	public FloatLinearAttribute MinSaveDuration
	{
		get { return minSaveDuration; }
	}
	
	public FloatLinearAttribute MaxSaveDuration
	{
		get { return maxSaveDuration; }
	}

	public string SavingSide
	{
		get { return savingSide; }
		set { savingSide = value; }
	}

	/// <summary>
	/// An intro finishing starts its own loop, and any outro finishing returns to idle. Loop clips
	/// have no entry, so a loop runs until StopSaving ends it.
	/// </summary>
	private Dictionary<string, AnimationEventHandler> AnimationFinishedHandlers
	{
		get
		{
			if(animationFinishedHandlers == null)
			{
				animationFinishedHandlers = new Dictionary<string, AnimationEventHandler>();
				
				// Right
				animationFinishedHandlers[LowerRightSavingAnimationName + IntroAnimationSuffix] = LowerRightSavingAnimationIntroFinished;
				animationFinishedHandlers[MiddleRightSavingAnimationName + IntroAnimationSuffix] = MiddleRightSavingAnimationIntroFinished;
				animationFinishedHandlers[UpperRightSavingAnimationName + IntroAnimationSuffix] = UpperRightSavingAnimationIntroFinished;
				
				animationFinishedHandlers[LowerRightSavingAnimationName + OutroAnimationSuffix] = SavingAnimationOutroFinished;
				animationFinishedHandlers[MiddleRightSavingAnimationName + OutroAnimationSuffix] = SavingAnimationOutroFinished;
				animationFinishedHandlers[UpperRightSavingAnimationName + OutroAnimationSuffix] = SavingAnimationOutroFinished;
				
				// Left
				animationFinishedHandlers[LowerLeftSavingAnimationName + IntroAnimationSuffix] = LowerLeftSavingAnimationIntroFinished;
				animationFinishedHandlers[MiddleLeftSavingAnimationName + IntroAnimationSuffix] = MiddleLeftSavingAnimationIntroFinished;
				animationFinishedHandlers[UpperLeftSavingAnimationName + IntroAnimationSuffix] = UpperLeftSavingAnimationIntroFinished;
				
				animationFinishedHandlers[LowerLeftSavingAnimationName + OutroAnimationSuffix] = SavingAnimationOutroFinished;
				animationFinishedHandlers[MiddleLeftSavingAnimationName + OutroAnimationSuffix] = SavingAnimationOutroFinished;
				animationFinishedHandlers[UpperLeftSavingAnimationName + OutroAnimationSuffix] = SavingAnimationOutroFinished;
			}
			
			return animationFinishedHandlers;
		}
	}

	/// <summary>
	/// Unsubscribing from the old player before subscribing to the new one keeps a reassignment
	/// from leaving stale or doubled handlers.
	/// </summary>
	public PlayerController Player
	{
		get { return player; }
		set
		{
			EndListeningToPlayerEvents();
			player = value;
			BeginListeningToPlayerEvents();
		}
	}

	public AnimationController AnimationController
	{
		get
		{
			return GetComponent<AnimationController>();
		}
	}

	#endregion // Properties

	/// <summary>
	/// A faster speed shortens the reaction delays and the save durations by the inverse factor.
	/// For example, value 2 halves them. Zero gives an infinite delay factor.
	/// </summary>
	public void SetSpeedFactor(string key, float value)
	{
		// One factor under the same key goes to all five attributes, so reaction and save timings
		// scale together.
		float delayFactor = 1f / value;

		MinReactionDelay.SetFactor(key, delayFactor);
		MaxReactionDelay.SetFactor(key, delayFactor);
		MinSaveDuration.SetFactor(key, delayFactor);
		MaxSaveDuration.SetFactor(key, delayFactor);
		
		transitionAnimationSpeed.SetFactor(key, delayFactor);
	}

	public void DelayTrySaving()
	{
		// A new throw cancels a pending StopSaving so the save in progress is not ended by the old
		// timer.
		CancelInvoke("StopSaving");
		
		// The float overload of Random.Range includes both ends. For example, min 0.2 and max 0.5
		// give a delay anywhere from 0.2 to 0.5 seconds.
		float delay = UnityEngine.Random.Range(MinReactionDelay.CompositeValue,
		                                       MaxReactionDelay.CompositeValue);
		
		Invoke("TrySaving", delay);
	}

	public void TrySaving()
	{
		if(SavingAnimations == null || SavingAnimations.Count <= 0)
		{
			return;
		}
		
		CancelInvoke("StopSaving");
		
		// The int overload excludes its upper bound, so the index runs from 0 to Count - 1.
		int index = UnityEngine.Random.Range(0, SavingAnimations.Count);
		string savingAnimationName = SavingAnimations[index] + SavingSide;
		
		AnimationController.PlayAnimationClipNamed(savingAnimationName + IntroAnimationSuffix,
		                                           AnimationController.Transition.CrossFade);
	}

	#region Private Methods
	
	private void BeginListeningToPlayerEvents()
	{
		if(Player == null)
		{
			return;
		}
		
		Player.PerformedThrow += PlayerPerformedThrow;
	}
	
	public void PlayerPerformedThrow(object sender, PlayerEventArgs args)
	{
		// A goalie that is inactive in the hierarchy does not react to throws.
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		
		DelayTrySaving();
	}
	
	private void EndListeningToPlayerEvents()
	{
		if(Player == null)
		{
			return;
		}
		
		Player.PerformedThrow -= PlayerPerformedThrow;
	}

	#endregion // Private Methods

	#region Animation Event Handlers
	
	public void AnimationFinished(string animationName)
	{
		AnimationEventHandler action;
		
		if(AnimationFinishedHandlers.TryGetValue(animationName, out action))
		{
			action();
		}
	}

	public void LowerRightSavingAnimationIntroFinished()
	{
		AnimationController.PlayAnimationClipNamed(LowerRightSavingAnimationName + LoopAnimationSuffix,
		                                           AnimationController.Transition.CrossFade);
		
		// Recorded before the timer starts, so StopSaving plays this save's outro. The other five
		// intro handlers follow the same pattern for their own clips.
		savingOutroAnimationName = LowerRightSavingAnimationName + OutroAnimationSuffix;

		StartSavingDurationTimer();
	}

	private void StartSavingDurationTimer()
	{
		CancelInvoke("StopSaving");
		// For example, a minimum of 1 and a maximum of 2 hold the loop for between 1 and 2 seconds
		// before the outro.
		float duration = UnityEngine.Random.Range(MinSaveDuration.CompositeValue,
		                                          MaxSaveDuration.CompositeValue);
		
		Invoke("StopSaving", duration);
	}
	
	public void StopSaving()
	{
		AnimationController.PlayAnimationClipNamed(savingOutroAnimationName,
		                                           AnimationController.Transition.CrossFade);
	}

	public void MiddleRightSavingAnimationIntroFinished()
	{
		AnimationController.PlayAnimationClipNamed(MiddleRightSavingAnimationName + LoopAnimationSuffix,
		                                           AnimationController.Transition.CrossFade);
		
		savingOutroAnimationName = MiddleRightSavingAnimationName + OutroAnimationSuffix;
		StartSavingDurationTimer();
	}

	public void UpperRightSavingAnimationIntroFinished()
	{
		AnimationController.PlayAnimationClipNamed(UpperRightSavingAnimationName + LoopAnimationSuffix,
		                                           AnimationController.Transition.CrossFade);
		
		savingOutroAnimationName = UpperRightSavingAnimationName + OutroAnimationSuffix;
		StartSavingDurationTimer();
	}

	public void SavingAnimationOutroFinished()
	{
		// A pending StopSaving means a newer save has already reached its loop, so this finished
		// outro must not force idle over it.
		if(IsInvoking("StopSaving"))
		{
			return;
		}
		
		AnimationController.PlayAnimationClipNamed(IdleAnimationName, AnimationController.Transition.CrossFade);
	}

	public void LowerLeftSavingAnimationIntroFinished()
	{
		AnimationController.PlayAnimationClipNamed(LowerLeftSavingAnimationName + LoopAnimationSuffix,
		                                           AnimationController.Transition.CrossFade);
		
		savingOutroAnimationName = LowerLeftSavingAnimationName + OutroAnimationSuffix;
		StartSavingDurationTimer();
	}

	public void MiddleLeftSavingAnimationIntroFinished()
	{
		AnimationController.PlayAnimationClipNamed(MiddleLeftSavingAnimationName + LoopAnimationSuffix,
		                                           AnimationController.Transition.CrossFade);
		
		savingOutroAnimationName = MiddleLeftSavingAnimationName + OutroAnimationSuffix;
		StartSavingDurationTimer();
	}
	
	public void UpperLeftSavingAnimationIntroFinished()
	{
		AnimationController.PlayAnimationClipNamed(UpperLeftSavingAnimationName + LoopAnimationSuffix,
		                                           AnimationController.Transition.CrossFade);
		
		savingOutroAnimationName = UpperLeftSavingAnimationName + OutroAnimationSuffix;
		StartSavingDurationTimer();
	}

	#endregion // Animation Event Handlers
}
