/*
 * Holds an inspector-set list of audio clips that AudioClipWrapper picks from by this object's
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioClipContainer : MonoBehaviour
{
	[SerializeField]
	private List<AudioClip> audioClips;

	public List<AudioClip> AudioClips {
		get {
			return audioClips;
		}
	}
}
