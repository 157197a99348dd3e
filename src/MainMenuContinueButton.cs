/*
 * Plays the click sound, hides both canvases at once, then destroys the outer canvas's object once
 * the sound stops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MainMenuContinueButton : MonoBehaviour {
    public AudioSource buttonActiveSound;
    public Canvas mainMenuCanvasCanvas;
    public Canvas mainMenuCanvas;

    public void OnButtonClick() {
        buttonActiveSound.Play();
        StartCoroutine(CloseMainMenu());
    }

	IEnumerator CloseMainMenu() {

        // Hiding first makes the menu vanish at once while the sound is still heard.
        mainMenuCanvas.enabled = false;
        mainMenuCanvasCanvas.enabled = false;

        while (buttonActiveSound.isPlaying) {
            yield return null;
        }

        Destroy(mainMenuCanvasCanvas.gameObject);
	}
}
