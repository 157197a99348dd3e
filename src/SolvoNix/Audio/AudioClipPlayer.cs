/*
 * Awake caches the required AudioSource, and both playback methods use it, so they need Awake to
 * have run first. A subclass that overrides Awake must call the base version, or audioSource stays
 * null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolvoNix.Audio
{
	/// <summary>
	/// Plays clips on this object's AudioSource, picked at random from a list.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class AudioClipPlayer : MonoBehaviour
	{
		public List<AudioClip> audioClips = new List<AudioClip>();

		protected AudioSource audioSource;

		protected virtual void Awake()
		{
			audioSource = GetComponent<AudioSource>();
		}

		protected virtual void Update() { }

		public virtual void PlayRandomAudioClip()
		{
			StartCoroutine(PlayRandomAudioClipFromList(audioClips));
		}

		protected IEnumerator PlayRandomAudioClipFromList(List<AudioClip> clips)
		{
			if (clips == null || clips.Count < 1) { yield break; }

			// Stopping first cuts off any clip still playing. The integer Random.Range excludes
			// its max, so the index runs from 0 to Count - 1.
			audioSource.Stop();
			audioSource.clip = clips[Random.Range(0, clips.Count)];
			audioSource.Play();
		}

		public void StopAudioPlayback()
		{
			audioSource.Stop();
		}
	}
}
