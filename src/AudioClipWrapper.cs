/*
 * Serves audio clips by group name from a shared instance loaded by prefab name, where each direct
 * child's name keys its AudioClipContainer. A clip is picked at random or in turn from the group's
 * list. Separately it tracks registered AudioSources so they can be stopped, paused or resumed
 * together.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AudioClipWrapper : MonoBehaviour
{
	private const string MainWrapperPrefabName = "AudioClipWrapper";
	
	private static AudioClipWrapper mainWrapper;

	public static AudioClipWrapper MainWrapper {
		get {
			if (mainWrapper == null) {
				mainWrapper = SingletonUtility.LoadSingleton<AudioClipWrapper>(MainWrapperPrefabName);
			}
			return mainWrapper;
		}
	}

	private Dictionary<string, AudioClipContainer> audioClips;
	private int lastIndex = 0;

	private Dictionary<string, AudioClipContainer> AudioClips
	{
		get
		{
			if (audioClips == null)
			{
				audioClips = new Dictionary<string, AudioClipContainer>();
				// Only direct children are read, and only once; a duplicate child name makes
				// Dictionary.Add throw, and children added later are not seen.
				foreach (Transform t in transform)
				{
					audioClips.Add(t.name, t.GetComponent<AudioClipContainer>());
				}
			}
			return audioClips;
		}
	}

	public AudioClip GetAudioClip(string clipName, bool selectMultiClipsInOrder = false)
	{
		if (!AudioClips.ContainsKey(clipName ))
		{
			return null;
		}

		if (selectMultiClipsInOrder) {
			return GetOrdinalAudioClip(AudioClips[clipName]);
		}
		return GetRandomAudioClip(AudioClips[clipName]);
	}

	private AudioClip GetOrdinalAudioClip(AudioClipContainer clipContainer) {
		if (clipContainer.AudioClips.Count <= 0) {
			return null;
		}

		// The index advances before use, so the first ordinal call returns clip 1 and wraps to 0
		// past the end; lastIndex is one counter shared by every group.
		++lastIndex;
		if (lastIndex >= clipContainer.AudioClips.Count) {
			lastIndex = 0;
		}

		return clipContainer.AudioClips[lastIndex];
	}

	private AudioClip GetRandomAudioClip(AudioClipContainer clipContainer) {
		if (clipContainer.AudioClips.Count <= 0) {
			return null;
		}
		// The int overload of Random.Range excludes its upper bound, so the index stays within the
		// list.
		int clipIndex = UnityEngine.Random.Range(0, clipContainer.AudioClips.Count);
		return clipContainer.AudioClips[clipIndex];
	}

	private HashSet<AudioSource> audioSources = new HashSet<AudioSource>();
	
	public void AddAudioSource(AudioSource audioSource) {
		audioSources.Add(audioSource);
	}
	
	public void RemoveAudioSource(AudioSource audioSource) {
		audioSources.Remove(audioSource);
	}

	public void StopAudioSources() {
		foreach (AudioSource audioSource in audioSources) {
			audioSource.Stop();
		}
	}

	public void PauseAudioSources() {
		foreach (AudioSource audioSource in audioSources) {
			audioSource.Pause();
		}
	}

	public void ResumeAudioSources() {
		foreach (AudioSource audioSource in audioSources) {
			// Sources still playing are skipped so they are not restarted.
			if (audioSource.isPlaying) {
				continue;
			}
			audioSource.Play();
		}
	}
}
