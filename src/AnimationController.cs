/*
 * Wraps one legacy Animation component and plays its clips by name, stretching each clip to a
 * requested duration by setting its speed. Each clip-level method looks the clip up first and
 * returns quietly when the Animation or clip is missing. The chosen Transition picks a handler
 * from a lazily built map that either cross-fades or plays at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationController : MonoBehaviour {
	public enum Transition {
		CrossFade,
		PlayImmediately
	}

	public delegate void TransitionHandler(string clipName, float duration);

	private Dictionary<Transition, TransitionHandler> transitionHandlers;

	#region Transition Handlers
	/// <summary>
	/// Built on first use with both handlers bound to this instance; a Transition with no entry
	/// makes PlayAnimationClipNamed skip playback.
	/// </summary>
	private Dictionary<Transition, TransitionHandler> TransitionHandlers {
		get {
			if (transitionHandlers == null) {
				transitionHandlers = new Dictionary<Transition, TransitionHandler>();
				transitionHandlers[Transition.CrossFade] = PlayCrossFadedAnimation;
				transitionHandlers[Transition.PlayImmediately] = PlayImmediateAnimation;
			}
			return transitionHandlers;
		}
	}

	/// <summary>
	/// The fade length comes from CrossFadeDuration, not from the duration argument.
	/// </summary>
	private void PlayCrossFadedAnimation(string clipname, float duration) {
		controlledAnimation.CrossFade(clipname, CrossFadeDuration);
	}

	private void PlayImmediateAnimation(string clipname, float duration) {
		controlledAnimation.Play(clipname);
	}
	#endregion

	[SerializeField]
	private Animation controlledAnimation;

	[SerializeField]
	private float crossFadeDuration = 0.3f;

	public Animation ControlledAnimation {
		get {
			// Falls back to a search when nothing was assigned in the inspector; a found Animation
			// is cached, so the search repeats only while none is found.
			if (controlledAnimation == null) {
				controlledAnimation = FindControlledAnimation();
			}
			return controlledAnimation;
		}
		set {
			controlledAnimation = value;
		}
	}

	private Animation FindControlledAnimation() {
		if (animation != null) {
			return animation;
		}
		return GetComponentInChildren<Animation>();
	}
	
	public float CrossFadeDuration {
		get {
			return crossFadeDuration;
		}
		set {
			crossFadeDuration = value;
		}
	}

	public void PlayAnimationClipNamed(string clipName, Transition transition = Transition.CrossFade) {
		PlayAnimationClipNamed(clipName, DefaultDurationForAnimationClipNamed(clipName), transition);
	}

	/// <summary>
	/// Used by the overload without a duration, which makes the resulting speed 1. Missing clips
	/// report 1 second.
	/// </summary>
	public float DefaultDurationForAnimationClipNamed(string clipName) {
		if (ControlledAnimation == null || ControlledAnimation[clipName] == null) {
			return 1.0f;
		}
		return ControlledAnimation[clipName].length;
	}

	public void PlayAnimationClipNamed(string clipName, float duration, Transition transition = Transition.CrossFade) {
		if (ControlledAnimation == null) {
			return;
		}

		AnimationState state = ControlledAnimation[clipName];
		if (state == null) {
			return;
		}
		
		// Rewinding makes the clip restart from its beginning even if it was already playing. The
		// speed set next maps clip length to the target duration: a 2 s clip asked to last 0.5 s
		// gets speed 4.
		ControlledAnimation.Rewind(clipName);
		// make speed relative to clip length and target duration
		state.speed = state.length / duration;
		
		TransitionHandler transitionHandler;
		if (TransitionHandlers.TryGetValue(transition, out transitionHandler)) {
			transitionHandler(clipName, duration);
		}
	}

	public bool IsAnimationClipPlaying(string clipName) {
		return ControlledAnimation.IsPlaying(clipName);
	}

	public bool HasAnimationClipNamed(string clipName) {
		return ControlledAnimation[clipName] != null;
	}

	public void StopAnimationClipNamed(string clipName) {
		if (!IsAnimationClipPlaying(clipName)) {
			return;
		}
		ControlledAnimation.Stop(clipName);
	}

	public void StopAllAnimations() {
		ControlledAnimation.Stop();
	}

	public void SetAnimationSpeed(string clipName, float speed) {
		if (ControlledAnimation == null) {
			return;
		}
		
		AnimationState state = ControlledAnimation[clipName];
		if (state == null) {
			return;
		}
		
		state.speed = speed;
	}
	
	public void SetAnimationWeight(string clipName, float weight) {
		if (ControlledAnimation == null) {
			return;
		}
		
		AnimationState state = ControlledAnimation[clipName];
		if (state == null) {
			return;
		}
		
		state.weight = weight;
	}

	public void SetAnimationLayer(string clipName, int layer, AnimationBlendMode blendMode = AnimationBlendMode.Blend) {
		if (ControlledAnimation == null) {
			return;
		}

		AnimationState state = ControlledAnimation[clipName];
		if (state == null) {
			return;
		}

		state.blendMode = blendMode;
		state.layer = layer;
	}

	public void AddMixingTransform(string clipName, string transformName) {
		if (ControlledAnimation == null) {
			return;
		}

		AnimationState state = ControlledAnimation[clipName];
		if (state == null) {
			return;
		}
		
		// Transform.Find takes a child name or slash-separated path below the Animation's own
		// transform; an unknown name leaves the state unchanged.
		Transform transformToAdd = ControlledAnimation.transform.Find(transformName);
		if (transformToAdd == null) {
			return;
		}

		state.AddMixingTransform(transformToAdd);
	}
}
