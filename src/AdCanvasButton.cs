using UnityEngine;
using UnityEngine.UI;
using System.Collections;
//A behavior attached to the button prefabs, used to request spawning/despawning of the AdCanvas
[RequireComponent(typeof(Button))]
public class AdCanvasButton : MonoBehaviour
{
    public AudioSource buttonAudio; //the audio attached to this button

    void Awake()
    {
        this.gameObject.SetActive(false); //the button starts off invisible
    }

    public void OnButtonDown()
    {
        GameEvents.eventSpawnAdCanvas.Invoke(); //send Ad spawning event
    }

    public void OnBackButtonDown()
    {
        StartCoroutine(WaitForAudio()); //after button sound finishes...
    }

    /// <summary>
    /// Polls once per frame; if the sound isn't playing, despawn fires immediately. Deactivating
    /// this object during the wait stops the coroutine, so despawn never fires.
    /// </summary>
    IEnumerator WaitForAudio()
    {
        while (buttonAudio.isPlaying) //wait for the audio to finish...
        {
            yield return null;
        }

        GameEvents.eventDespawnAdCanvas.Invoke(); //send Ad despawning event
    }
}
