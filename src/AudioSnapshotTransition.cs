/*
 * After a delay, blends the audio mixer into one snapshot, then runs the listed callbacks; one
 * coroutine started in Start orders both steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioSnapshotTransition : MonoBehaviour
{

    public AudioMixerSnapshot fadeSnapshot;

    public float startDelay = 1f;
    public float transitionTime = 1f;

    public List<CallbackTrigger> postTransitionActions = new List<CallbackTrigger>();

    private void Start()
    {
        StartCoroutine(FadeAudioGroup());
    }

    private IEnumerator FadeAudioGroup()
    {
        // Start transition
        yield return new WaitForSeconds(startDelay);
        fadeSnapshot.TransitionTo(transitionTime);

        // Post-transition callbacks
        yield return new WaitForSeconds(transitionTime);
        // This runs after waiting transitionTime again, so the callbacks fire once the blend
        // should have finished.
        CallbackTrigger.ProcessCallbacks(postTransitionActions);
    }

}
