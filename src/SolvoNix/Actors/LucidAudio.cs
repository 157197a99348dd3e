/*
 * Plays an actor's sound effects through a single AudioSource on the same GameObject. Each event
 * category is an AudioClipPlaylist. The play methods pass that shared AudioSource to a playlist,
 * and the playlist picks and plays the clip.
 */
using UnityEngine;

using SolvoNix.Audio;

namespace SolvoNix.Actors
{
    /// <summary>
    /// RequireComponent makes sure an AudioSource exists for Awake to pick up.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class LucidAudio : MonoBehaviour
    {

        #region Variables ///////////////////////////////////////////////////////////////////////

        #region Serialized

        /// <summary>
        /// If left unassigned in the Inspector, Awake fills it from this GameObject.
        /// </summary>
        [HideInInspector]
        public AudioSource audioSource;

        [HideInInspector]
        [Space(8)]
        [Range(0, 1)]
        public float soundRepeatGate = 0.3141597f;

        [HideInInspector]
        [Space(8)]
        public AudioClipPlaylist aggroedSounds;

        [HideInInspector]
        public AudioClipPlaylist alertedSounds;

        [HideInInspector]
        public AudioClipPlaylist attackSounds;

        [HideInInspector]
        public AudioClipPlaylist deathSounds;

        [HideInInspector]
        public AudioClipPlaylist hitSounds;

        [HideInInspector]
        public AudioClipPlaylist hitPainSounds;

        #endregion

        /// <summary>
        /// True while the shared AudioSource is playing any clip, whichever playlist started it.
        /// </summary>
        public bool IsPlaying
        {
            get { return audioSource.isPlaying; }
        }

        // BUILT-INS ////////////////////////////////////////////////////////////////////////////////

        public void Awake()
        {
            if (!audioSource)
            {
                audioSource = GetComponent<AudioSource>();
            }
        }

        private void Start()
        {
        }

        void OnDestroy()
        {
            StopAllCoroutines();
            CancelInvoke();
        }

        #endregion



        #region Implementation //////////////////////////////////////////////////////////////////


        /// <summary>
        /// Returns -1 without playing anything when the playlist is missing or has no clips;
        /// otherwise it returns the playlist's result. By default a clip that is already playing is
        /// not interrupted.
        /// </summary>
        public int PlayRandomSoundFromList(AudioClipPlaylist clipList, bool interuptCurrentClip = false)
        {
            if (!clipList || clipList.clips.Count <= 0)
                return -1;

            return clipList.PlayRandomClip(audioSource, interuptCurrentClip, true, false, 0.0002f);
        }

        /// <summary>
        /// Calls the playlist directly with the same arguments as PlayRandomSoundFromList, but
        /// without its missing-or-empty check or its return value.
        /// </summary>
        public void PlayRandomAttackSound(bool interuptCurrentClip = false)
        {
            attackSounds.PlayRandomClip(audioSource, interuptCurrentClip, true, false, 0.0002f);
        }

        public void PlayRandomHitSound(bool interuptCurrentClip = false)
        {
            hitSounds.PlayRandomClip(audioSource, interuptCurrentClip, true, false, 0.0002f);
        }

        #endregion
        
    }
}
