using UnityEngine;
using System.Collections;
using UnityEngine.Events;

/// <summary>
/// Fades canvasGroup.alpha along alphaCurve every time this object is enabled, waits
/// transitionDelay first, then invokes onTransitionCompelte.
/// </summary>
public class CanvasGroupTransition : MonoBehaviour
{
    [Header("Canvas Group")]
    public CanvasGroup canvasGroup; //Canvas group to control the transition.

    [Header("Canvas")]
    public bool enableCanvasOnStart = true; //Enable Canvas OnEnable()
    public bool enableCanvasGroupOnStart = true; //Enable CanvasGroup OnEnable()

    [Header("Transition")]
    public bool quickInEditor;
    [Range(0f, 1f)]
    public float editorSpeed = .25f; //Editor Speed

    public bool useUnscaledTime = true; //Use unscaled time (Independent on timeScale)
    [Range(0f, 5f)]
    public float transitionTime = 0.5f; //Time to complete the transition.

    public float transitionDelay; //Delay before the transition starts.

    public AnimationCurve alphaCurve; //Alpha curve to control the CanvasGroup.alpha variable over time.

    [Header("Events")]
    public UnityEvent onTransitionCompelte = new UnityEvent(); //Callback to invoke when the transition reachs 100%.

    private bool hasStarted; //Check if the component has been Started.

    private void Awake()
    {
        // Falls back to a CanvasGroup on this object, then on a parent. With none found, setting
        // alpha later throws.
        if (!canvasGroup) // if canvasGroup variable isnt set...
        {
            canvasGroup = GetComponent<CanvasGroup>(); // ... set it to the CanvasGroup component of this object.

            if (!canvasGroup)
            {
                canvasGroup = GetComponentInParent<CanvasGroup>(); // ... and/or look in our Parents objects.
            }
        }
    }

    private void OnEnable()
    {
        // Skipped on the very first enable, which runs before Start. Start then calls OnEnable, so
        // the first transition runs once.
        if (hasStarted) // if this component has been started...
        {
            canvasGroup.alpha = alphaCurve.Evaluate(0f); // ... reset the CanvasGroup alpha transition to 0.
            canvasGroup.enabled = enableCanvasGroupOnStart; // ... set the CanvasGroup Enabled property from enableCanvasGroupOnStart

            StartCoroutine(ProcessTransition()); // ... and start the transition again.
        }
    }

    private void OnDisable()
    {
        // Every enable starts a fresh transition from the curve's start, so stopping here keeps
        // two fades from running together.
        StopAllCoroutines(); // If the object is disabled... stop the transition.
    }

    private void Start()
    {
        hasStarted = true; // if the component has started...

        OnEnable(); // Although OnEnable() already happens before Start(), its important to run OnEnable() here because the CanvasGroup wont be setup when it tries to Enable on Start().
    }

    private IEnumerator ProcessTransition()
    {
        if (enableCanvasOnStart) // if we should enable the Canvas on Start...
        {
            // Needs a Canvas on this same object whenever enableCanvasOnStart is set.
            GetComponent<Canvas>().enabled = true; // .. enable it.
        }

        if (useUnscaledTime) // if we should use unscaled time...
        {
            yield return new WaitForSecondsRealtime(transitionDelay); // ... Wait the transition delay first. This method is unaffected by timeScale.
        }
        else
        {
            yield return new WaitForSeconds(transitionDelay); // ...Wait the transition delay. This method is affected by timeScale.
        }

        float time = 0f;

        // With transitionTime at 0 the loop is skipped and alpha goes straight to the curve's end
        // value.
        while (time < transitionTime) // Time counter
        {
            float deltaTime;

            if (useUnscaledTime) // if we should use unscaled time...
            {
                deltaTime = Time.unscaledDeltaTime; // ... Use the unscaled time.
            }
            else
            {
                deltaTime = Time.deltaTime; // ... Use normal delta time.
            }

            // Sampled before yielding, so the first frame already shows the curve's start.
            canvasGroup.alpha = alphaCurve.Evaluate(time / transitionTime); // Evaluate the canvasGroup.alpha using the alpha curve at "time / transitionTime"

            yield return null;

            time += deltaTime; // Increment the tick counter.
        }

        // Sets the exact end value, since every sample inside the loop stays short of 1.
        canvasGroup.alpha = alphaCurve.Evaluate(1f); // Set the Alpha as the last key value.
        onTransitionCompelte.Invoke(); // Invoke the methods in the event, of the transition is complete.
    }

    public void DestroyGameObject(GameObject gameObject)
    {
        Destroy(gameObject); // Destroy a GameObject, useful methods when you want to use a UnityEvent.
    }
}
