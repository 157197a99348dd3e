/*
 * Turns a target component on and off in a coroutine while doBlink is set, and pauses the cycle
 * while the parent canvas is disabled. Awake finds the canvas first, falling back to the nearest
 * parent Canvas, and deactivates the object if there is none. Enable sets the flag and starts the
 * loop. Disable clears the flag and shows the target.
 */
using System.Collections;
using UnityEngine;

public class BlinkComponent : MonoBehaviour
{
    public Canvas parentCanvas;

    [Range(0f, 3f)] public float onTime = 1f;
    [Range(0f, 3f)] public float offTime = 0.5f;

    [Space(5)]
    public MonoBehaviour target;
    public bool doBlink;

    void Awake()
    {
        if (!parentCanvas)
        {
            parentCanvas = GetComponentInParent<Canvas>();

            if (!parentCanvas)
            {
                Debug.Log("No parent canvas assigned to Blink Component");
                gameObject.SetActive(false);
            }
        }
    }

    void Start()
    {
        //automatically start blinking in editor if true
        StartCoroutine(_BlinkComponent());
    }

    IEnumerator _BlinkComponent()
    {
        // The first check of doBlink comes one frame after the coroutine starts, so a value set
        // during that frame still counts.
        yield return null;

        while (doBlink)
        {
            // While the canvas is disabled the loop only yields each frame, so blinking freezes
            // with the target in its current state.
            if (parentCanvas.enabled == true)
            {
                if (doBlink)
                {
                    // The wait depends on the current state. A visible target stays on for onTime
                    // and a hidden one stays off for offTime, so the defaults of 1 and 0.5 give a
                    // 1.5 second cycle.
                    yield return new WaitForSeconds(target.enabled ? onTime : offTime);
                    target.enabled = !target.enabled;
                }
                else
                {
                    target.enabled = true;
                }
            }
            
            yield return null;
        }

        // When the loop ends, the target is left enabled rather than hidden mid-cycle.
        if (target) target.enabled = true;
    }

    public void Enable()
    {
        doBlink = true;
        StartCoroutine(_BlinkComponent());
    }

    public void Disable()
    {
        doBlink = false;
        target.enabled = true;
    }
}
