using UnityEngine;
using System.Collections;

using SolvoNix.Audio;

/// <summary>
/// A component to play a random AudioClip and optionally destroy it automatically when it finishes playing
/// </summary>
[RequireComponent(typeof(AudioSource))] // Add an AudioSource if there isn't one already
public class OneShotAudio : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClipPlaylist audioClipPlaylist;

    public bool destroyOnFinish = false;
    bool finishedPlaying = false;

    void Awake()
    {
        // Awake runs before Start, so the source is resolved before the clip plays.
        if (!audioSource) // If we forgot to initialize our audiosource, try to initialize it automatically
        {
            audioSource = GetComponent<AudioSource>();
        }
    }

    void Start()
    {
        audioClipPlaylist.PlayRandomClip(audioSource, false, true, false, 0.0002f);

        // Add destroy coroutine (if we want)
        if (destroyOnFinish)
        {
            StartCoroutine(WaitForAudioFinish());
        }
    }

    /// <summary>
    /// Needs a clip on the source; it stops 0.01 s short of the clip's length, or when the source
    /// stops, and then waits one extra frame.
    /// </summary>
    IEnumerator WaitForAudioFinish()
    {
        // Wait until the audio has finished playing (this is ugly but doesn't seem like there's any better way to do it right)
        while (audioSource.isPlaying && audioSource.time < (audioSource.clip.length - 0.01f))

            yield return null;

        // Wait an additional frame, because sometimes the audio source time doesn't match what we expect
        yield return null;

        Destroy(gameObject);
    }

}
