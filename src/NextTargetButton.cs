/*
 * Finds its Image and Button and disables itself if either is missing. Otherwise it starts a
 * per-frame coroutine that sets the image to a fixed colour and advances a looping timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NextTargetButton : MonoBehaviour {
    [Range(0, 10)]
    public float animationSpeed = 1;
    public Image targetImage;
    public Button targetButton;
    public Gradient noTargetGradient;
    public Gradient targetLockGradient;


    void Start() {
        if (!targetImage) {
            targetImage = GetComponent<Image>();
        }

        if (!targetImage) {
            // Returning before Initialize means no coroutine runs when a component is missing.
            enabled = false;
            return;
        }

        if (!targetButton) {
            targetButton = GetComponent<Button>();
        }

        if (!targetButton) {
            enabled = false;
            return;
        }

        targetButton.onClick.AddListener(OnNextTargetButtonDown);
        Initialize();
    }

    public void Initialize() {
        // Each call starts another coroutine, so calling Initialize again runs the loops side by
        // side.
        StartCoroutine(UpdateTargetButton());
    }

    void OnNextTargetButtonDown() {
    }

    IEnumerator UpdateTargetButton() {
        // animation
        float animationTime = 0;
        Color buttonColor = Color.magenta;
        while (true) {
            targetImage.color = buttonColor;
            // With animationSpeed 1 the timer grows by frame time and wraps to 0 after about one
            // second; at speed 2, after about half a second.
            animationTime += Time.deltaTime * animationSpeed;
            if (animationTime > 1) {
                animationTime = 0;
            }

            yield return null;
        }
    }
}
