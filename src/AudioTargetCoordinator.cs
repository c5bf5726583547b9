/*
 * Plays a cheering clip on this object's AudioSource whenever the linked target reports a ball
 * collision, at one volume for a bullseye and another otherwise. Subscribing in OnEnable and
 * unsubscribing in OnDisable keeps one handler attached while the component is active.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioTargetCoordinator : MonoBehaviour {
	[SerializeField]
	private TargetController targetController;

	[SerializeField]
	private string cheeringClipName;

	[SerializeField]
	private float volumeClipGoal;

	[SerializeField]
	private float volumeClipFail;

	private AudioClipWrapper AudioClipWrapper {
		get {
			return AudioClipWrapper.MainWrapper;
		}
	}

	private AudioSource AudioSource {
		get {
			return GetComponent<AudioSource>();
		}
	}

	// Use this for initialization
	public void OnEnable () {
		BeginListeningToTargetEvents();
	}

	public void OnDisable() {
		EndListeningToTargetEvents();
	}
	
	void BeginListeningToTargetEvents() {
		targetController.CollidedWithBall += PlayRandomCheeringClip;
	}

	public void PlayRandomCheeringClip(object sender, TargetEventArgs args) {
		// A name with no group yields null, and then nothing is played.
		AudioClip audioClipToPlay = AudioClipWrapper.GetAudioClip(cheeringClipName);

		float volume = (args.Bullseye ? volumeClipGoal : volumeClipFail);

		if (audioClipToPlay != null) {
			AudioSource.Stop();
			AudioSource.volume = volume;
			AudioSource.PlayOneShot(audioClipToPlay);
		}
	}
	
	void EndListeningToTargetEvents() {
		targetController.CollidedWithBall -= PlayRandomCheeringClip;
	}
}
