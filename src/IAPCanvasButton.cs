/*
 * Button hooks that raise the event to spawn the purchase canvas, or the event to remove it once
 * the button's click sound has finished playing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class IAPCanvasButton : MonoBehaviour
{
    public bool destroyOnStandalone = true;
    public bool hideOnStandalone;
    public bool disableOnStandalone;

    public AudioSource buttonAudio;

    private void Awake()
    {
        // Both flags are read only once, in Awake, so changing them afterwards has no effect.
        if (disableOnStandalone)
        {
            GetComponent<Button>().enabled = false;
        }

        if (hideOnStandalone)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnButtonDown()
    {
        GameEvents.eventSpawnIAPCanvas.Invoke();
    }

    public void OnBackButtonDown()
    {
        StartCoroutine(WaitForAudio());
    }

    private IEnumerator WaitForAudio()
    {
        // If buttonAudio is not playing, the loop is skipped and the despawn event fires during
        // the OnBackButtonDown call itself.
        while (buttonAudio.isPlaying)
        {
            yield return null;
        }

        GameEvents.eventDespawnIAPCanvas.Invoke();
    }
}
