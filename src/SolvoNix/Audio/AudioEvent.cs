/*
 * Abstract ScriptableObject whose subclasses implement the clip playback; the base holds no state
 * or logic, only these three signatures and their defaults.
 */
using System.Collections;
using UnityEngine;

namespace SolvoNix.Audio
{
    public abstract class AudioEvent : ScriptableObject
    {
        public abstract int PlayRandomClip(AudioSource source, bool interuptCurrentClip = false, bool avoidRepeats = true, bool playDelayed = false, float delayTime = 0.0002f);

        public abstract int PlayRandomOneShot(GameObject source, AudioSource reference);

        protected abstract IEnumerator QueueOneShotRemoval(AudioSource audioSource);
    }
}
