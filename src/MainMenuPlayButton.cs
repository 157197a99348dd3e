/*
 * When the required Button is clicked, plays the attached AudioSource and enables the attached
 * Animator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class MainMenuPlayButton : MonoBehaviour {
    Button button;
    AudioSource audioSource;
    Animator animator;

	void Start () {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        button = GetComponent<Button>();
        // The listener is added in code, so also wiring OnButtonDown in the inspector would run it
        // twice per click.
        button.onClick.AddListener(OnButtonDown);
	}

    public void OnButtonDown() {
        GetComponent<AudioSource>().Play();
        GetComponent<Animator>().enabled = true;

        audioSource.Play();
        animator.enabled = true;
    }
}
