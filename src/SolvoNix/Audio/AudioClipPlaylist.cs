/*
 * Plays a random clip from clips through an AudioSource, with volume and pitch drawn from their
 * ranges. PlayRandomClip drives a given source and can avoid repeating its previous pick, which it
 * keeps in lastClipIndex. PlayRandomOneShot instead adds a temporary AudioSource, and
 * QueueOneShotRemoval destroys it after playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolvoNix.Audio
{
    [CreateAssetMenu(menuName = "SolvoNix/Game Elements/Audio/New AudioClip Playlist")]
    public class AudioClipPlaylist : AudioEvent
    {
        /// <summary>
        /// Last index PlayRandomClip picked with repeat avoidance on; -1 means there has been no
        /// pick yet.
        /// </summary>
        private int lastClipIndex = -1;
        [MinMaxFloatRange(0f, 1f)]
        public RangedFloat volume;
        [MinMaxFloatRange(0f, 2f)]
        public RangedFloat pitch;
        [HideInInspector] public List<AudioClip> clips;

        public override int PlayRandomClip(AudioSource source, bool interuptCurrentClip = false, bool avoidRepeats = true, bool playDelayed = false, float delayTime = 0.0002f)
        {
            // Returns -1 and leaves the source untouched when there are no clips, or when the
            // source is busy and interruption was not requested.
            if (clips.Count < 1 || (source.isPlaying && !interuptCurrentClip)) { return -1; }
            int c = UnityEngine.Random.Range(0, clips.Count);
            if (avoidRepeats && clips.Count > 1) {
                // With 3 clips, Range gives 0 to 2. The loop redraws until the pick differs from
                // the last one, and the Count check above keeps that possible.
                while (c == lastClipIndex) { c = UnityEngine.Random.Range(0, clips.Count); }
                lastClipIndex = c;
            }
            if (interuptCurrentClip && source.isPlaying) { source.Stop(); }
            source.clip = clips[c]; source.volume = UnityEngine.Random.Range(volume.min, volume.max); source.pitch = UnityEngine.Random.Range(pitch.min, pitch.max);
            if (playDelayed) { source.PlayDelayed(delayTime); } else { source.Play(); }
            return c;
        }

        public override int PlayRandomOneShot(GameObject source, AudioSource reference)
        {
            if (clips.Count < 1) { return -1; }
            int c = UnityEngine.Random.Range(0, clips.Count);
            AudioSource a = source.AddComponent<AudioSource>(); a.clip = clips[c]; a.playOnAwake = false; a.priority = reference.priority; a.volume = UnityEngine.Random.Range(volume.min, volume.max); a.pitch = UnityEngine.Random.Range(pitch.min, pitch.max); a.panStereo = reference.panStereo; a.spatialBlend = reference.spatialBlend; a.minDistance = reference.minDistance; a.maxDistance = reference.maxDistance; a.Play();
            // Needs a MonoBehaviour on source to run the removal coroutine, since GetComponent
            // returns null when there is none.
            source.GetComponent<MonoBehaviour>().StartCoroutine(QueueOneShotRemoval(a));
            return c;
        }

        protected override IEnumerator QueueOneShotRemoval(AudioSource audioSource) {
            while (audioSource.isPlaying) { yield return null; }
            yield return null; // Wait another frame for a safety
            Destroy(audioSource);
        }

    }
}
