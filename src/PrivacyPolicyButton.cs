/*
 * Opens the privacy policy, either by instantiating a given prefab or, without one, by asking
 * GameEvents to spawn it. Closing lets the button sound finish, then removes whichever one was
 * opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PrivacyPolicyButton : MonoBehaviour {
    public AudioSource buttonAudio;
    public GameObject guiPrefab;
    GameObject guiInstance;

    public void OnButtonClicked() {
        if (!guiPrefab && LocalGame.uiManager) {
            GameEvents.eventSpawnPrivacyPolicy.Invoke();
        } else {
            guiInstance = Instantiate(guiPrefab);
        }
    }

    public void OnBackButtonClicked() {
        // Playing only when idle avoids restarting a sound that is already under way.
        if (!buttonAudio.isPlaying) {
            buttonAudio.Play();
        }

        StartCoroutine(WaitForAudio());
    }

    IEnumerator WaitForAudio() {
        while (buttonAudio.isPlaying) {
            yield return null;
        }

        if (guiInstance) {
            Destroy(guiInstance);
        } else {
            GameEvents.eventDespawnPrivacyPolicy.Invoke();
        }
    }
}
