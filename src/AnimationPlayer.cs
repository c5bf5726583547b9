/*
 * Plays a list of clips one after another on the attached AnimationController, timing each next
 * clip with Invoke by the current clip's length. The chain starts in Start and restarts whenever
 * the playAnimations toggle is set, which Update clears after one use.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AnimationController))]
public class AnimationPlayer : MonoBehaviour
{
	[SerializeField]
	private List<AnimationClip> animations;

	[SerializeField]
	private bool playAnimations;

	private int animationIndex;

	public AnimationController AnimationController {
		get {
			return GetComponent<AnimationController>();
		}
	}

	public void Start() {
		BeginPlayingAnimations();
	}
	
	// Update is called once per frame
	public void Update () {
		if (playAnimations) {
			BeginPlayingAnimations();
			playAnimations = false; // make sure to clear variable
		}
	}

	private void BeginPlayingAnimations() {
		// A restart drops the pending next clip of the running chain.
		CancelInvoke("PlayNextAnimation");
		animationIndex = 0;
		PlayCurrentAnimation();
	}

	private void PlayCurrentAnimation() {
		if (animations == null || animationIndex < 0 || animationIndex >= animations.Count) {
			return;
		}
		AnimationClip animationClip = animations[animationIndex];
		AnimationController.PlayAnimationClipNamed(animationClip.name, AnimationController.Transition.CrossFade);

		float duration = AnimationController.DefaultDurationForAnimationClipNamed(animationClip.name);

		// Schedules the next step; past the last clip PlayCurrentAnimation returns without
		// scheduling, which ends the chain.
		Invoke("PlayNextAnimation", duration);
	}

	public void PlayNextAnimation() {
		animationIndex++;
		PlayCurrentAnimation();
	}
}
