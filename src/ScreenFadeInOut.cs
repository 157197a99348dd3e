/*
 * Runs a splash sequence on an Image: after a delay, or once the audio has played a quarter
 * second, it fades to clear, holds for DisplayTime, fades to black and loads NextScene. Coroutines
 * set the sceneStarting and sceneEnding flags, and each frame Update runs the fade that matches
 * the flag that is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenFadeInOut : MonoBehaviour {
    [Header("Pre-Load")]
    [SerializeField]
    private bool             m_waitForAudioSource;
    public bool WaitForAudioSource { get { return m_waitForAudioSource; } }

    [SerializeField]
    private AudioSource      m_audioSource;
    public AudioSource       m_AudioSource { get { return m_audioSource; } }

    [SerializeField]
    private Transform        m_preloadCanvas;
    public Transform         PreloadCanvas { get { return m_preloadCanvas; } }

    [Header("Fade Controls")]
    public float DelayTime = 1;

    public bool DoFadeIn = true;
    public float FadeInSpeed = 0.5f;

    public bool DoFadeOut = true;
    public float FadeOutSpeed = 0.5f;
    public float DisplayTime = 3;
    public string NextScene;

    private Image fadeImage;
    private bool sceneStarting;
    private bool sceneEnding;

    void Awake () {
        fadeImage = GetComponent<Image>();
    }

    void OnEnable () {
        // Without audio waiting, or with no source assigned, DelayTime is used; the audio path
        // starts with no delay.
        if (!m_waitForAudioSource || !m_audioSource) {
            StartCoroutine(TriggerStartOfScene(DelayTime));
        } else {
            StartCoroutine(WaitingForAudioSource());
        }
    }

    void Update () {
        // TriggerEndOfScene clears sceneStarting as it sets sceneEnding, so only one fade runs in
        // a given frame.
        if (sceneStarting) {
            FadeIn();
        } else if (sceneEnding) {
            FadeOut();
        }
    }

    IEnumerator WaitingForAudioSource() {
        // The preload canvas stays until the clip has played past 0.25 seconds.
        while (m_audioSource.time < 0.25f) {
            yield return null;
        }

        Destroy(m_preloadCanvas.gameObject);
        StartCoroutine(TriggerStartOfScene());
    }

    void FadeIn() {
        if (DoFadeIn) {
            FadeToClear();
        } else {
            fadeImage.color = Color.clear;
        }

        // The lerp moves toward clear without reaching it, so an alpha of 0.05 counts as finished.
        if (fadeImage.color.a <= 0.05f) {
            fadeImage.color = Color.clear;
            fadeImage.enabled = false;

            StartCoroutine(TriggerEndOfScene(DisplayTime));
        }
    }

    IEnumerator TriggerEndOfScene(float delay = 0) {
        yield return new WaitForSecondsRealtime(delay);
        sceneStarting = false;
        sceneEnding = true;
    }

    IEnumerator TriggerStartOfScene(float delay = 0) {
        yield return new WaitForSecondsRealtime(delay);
        sceneStarting = true;
    }

    public void FadeOut() {
        if (DoFadeOut) {
            fadeImage.enabled = true;
            FadeToBlack();
        }

        // With fading off, the image is set to black and the scene loads on the first frame of the
        // ending phase.
        if (fadeImage.color.a > 0.99f || !DoFadeOut) {
            fadeImage.color = Color.black;
            LoadNextScene();
        }
    }

    public void LoadNextScene() {
        // An empty NextScene loads nothing, so the screen stays black.
        if (NextScene != "") {
            SceneManager.LoadScene(NextScene);
        }

    }

    void FadeToClear() {
        // Each frame covers unscaledDeltaTime / FadeInSpeed of the remaining gap; at 60 fps and
        // speed 0.5 that is about 3%, so alpha falls geometrically.
        fadeImage.color = Color.Lerp(fadeImage.color, Color.clear, Time.unscaledDeltaTime / FadeInSpeed);
    }

    void FadeToBlack() {
        fadeImage.color = Color.Lerp(fadeImage.color, Color.black, Time.unscaledDeltaTime / FadeOutSpeed);
    }
}
