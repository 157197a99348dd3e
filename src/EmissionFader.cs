using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EmissionFader : MonoBehaviour
{
    public float fadeDelay = 2f;
    public float fadeDuration = 5f;
    public AnimationCurve fadeCurve;
    public bool disableAfterFade = false;

    Color startColor;
    Material material;
    Renderer render;

    /// <summary>
    /// Needs a Renderer on this object; Start reads the emission from the material set here.
    /// </summary>
    private void Awake()
    {
        // Update our reference to the renderer we're using
        render = GetComponent<Renderer>();

        // Clone the material on the renderer
        material = render.material;
    }

    private void Start()
    {
        startColor = material.GetColor("_EmissionColor");
    }

    public void TriggerFade()
    {
        StartCoroutine(DoFade(fadeDelay));
    }

    IEnumerator DoFade(float delay = 0f)
    {
        float timer = 0f;

        // Wait for the fade delay
        yield return new WaitForSeconds(delay);
        // Marks emission as realtime so the changing glow can update realtime global illumination.
        material.globalIlluminationFlags = MaterialGlobalIlluminationFlags.RealtimeEmissive;
        // Now apply the animation curve
        while (timer < fadeDuration)
        {
            // Curve input runs 0 to 1: 2.5 s into a 5 s fade samples 0.5.
            Color newColor = startColor * fadeCurve.Evaluate(timer / fadeDuration);
            material.SetColor("_EmissionColor", newColor);

            // Increment our timer by the amount of frame time
            timer += Time.deltaTime;
            yield return null;
        }

        // Disable ourself if we need to
        if (disableAfterFade)
        {
            gameObject.SetActive(false);
        }
    }
}
