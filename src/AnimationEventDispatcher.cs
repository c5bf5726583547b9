/*
 * Relays events from animation clips to this object and its ancestors as messages, with no error
 * when nothing handles them.
 */
using UnityEngine;

public class AnimationEventDispatcher : MonoBehaviour
{
	/// <summary>
	/// The event's string becomes the name of the method called upward.
	/// </summary>
	public void OnAnimationEvent(string animationEventName) {
		SendMessageUpwards(animationEventName, SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnimationFinished(string animationClipName) {
		SendMessageUpwards("AnimationFinished", animationClipName, SendMessageOptions.DontRequireReceiver);
	}
}
