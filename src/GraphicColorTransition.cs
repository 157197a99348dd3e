/*
 * Animates the colour of a list of UI Graphics along colorOverTime. After startDelay it samples
 * the gradient from 0 to 1 over transitionTime, then either starts again (endlessLoop) or sets the
 * end colour and raises eventTransitionComplete. The run starts in OnEnable and stops in
 * OnDisable, and clearing endlessLoop through Stop makes the lap in progress the last one. The
 * small public methods enable, disable, activate or destroy objects, so a UnityEvent can target
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class GraphicColorTransition : MonoBehaviour
{
    [Header("Target Graphics")]
    public List<Graphic> graphics;

    [Range(0.1f, 10f)]
    public float transitionTime = 1f;
    public bool endlessLoop = true;
    public bool invokeCompleteEventOnLoop = true;
    [Header("Transition Settings")]
    public bool useUnscaledTime = false;

    [Range(0f, 300f)]
    public float startDelay = 0f;

    public Gradient colorOverTime;

    [Header("Events")]
    public UnityEvent eventTransitionComplete = new UnityEvent();

    private bool hasGraphics = true;

    private void Awake()
    {
        // An empty list is filled from this object's Graphic and from GetComponentsInChildren.
        // Entries can be null or destroyed, so every loop tests graphics[i] before using it.
        if (graphics.Count < 1)
        {
            this.graphics.Add(GetComponent<Graphic>());

            Graphic[] graphics = GetComponentsInChildren<Graphic>();

            for (int i = 0; i < graphics.Length; i++)
            {
                this.graphics.Add(graphics[i]);
            }

            if (this.graphics.Count < 1)
            {
                hasGraphics = false;
            }
            else
            {
                for (int i = 0; i < this.graphics.Count; i++)
                {
                    if (this.graphics[i])
                    {
                        this.graphics[i].color = colorOverTime.Evaluate(0f);
                    }
                }
            }
        }
    }

    private void OnEnable()
    {
        if (!hasGraphics)
        {
            Awake();

            return;

        }

        // The coroutine is started by name so that StopCoroutine with the same name in OnDisable
        // can stop it.
        StartCoroutine("DoGraphicColorTransition");
    }

    private void OnDisable()
    {
        StopCoroutine("DoGraphicColorTransition");
    }

    private IEnumerator DoGraphicColorTransition()
    {
        // Realtime waiting ignores Time.timeScale. WaitForSeconds stretches or pauses with it.
        if (useUnscaledTime)
        {
            yield return new WaitForSecondsRealtime(startDelay);
        }
        else
        {
            yield return new WaitForSeconds(startDelay);
        }

        // Resetting to the start colour here covers lists set in the inspector, which Awake does
        // not colour.
        for (int i = 0; i < graphics.Count; i++)
        {
            if (graphics[i])
            {
                graphics[i].color = colorOverTime.Evaluate(0f);
            }
        }

        float time = 0f;

        while (time < transitionTime * 2)
        {
            float deltaTime;

            if (useUnscaledTime)
            {
                deltaTime = Time.unscaledDeltaTime;
            }
            else
            {
                deltaTime = Time.deltaTime;
            }

            // Clamping makes the last sample of a lap exactly 1. With transitionTime 1 and
            // 0.4-second frames, the samples are 0, 0.4 and 0.8, then 1.2 is clamped to 1.
            if (time > transitionTime)
            {
                time = transitionTime;
            }

            for (int i = 0; i < graphics.Count; i++)
            {
                if (graphics[i])
                {
                    graphics[i].color = colorOverTime.Evaluate(time / transitionTime);
                }
            }

            // When looping, the end colour shows for one frame, then time restarts at 0 and the
            // event fires once per lap if invokeCompleteEventOnLoop is set.
            if (endlessLoop && time >= transitionTime)
            {
                time = 0f;

                if (invokeCompleteEventOnLoop)
                {
                    eventTransitionComplete.Invoke();
                }
            }
            else if (time >= transitionTime)
            {
                // A lap that finishes with endlessLoop cleared leaves the loop here, then falls
                // through to the final colour and event.
                break;
            }

            yield return null;

            time += deltaTime;
        }

        for (int i = 0; i < graphics.Count; i++)
        {
            if (graphics[i])
            {
                graphics[i].color = colorOverTime.Evaluate(1f);
            }
        }

        // This final invoke runs once, when the transition has fully ended.
        eventTransitionComplete.Invoke();
    }

    /// <summary>
    /// Clearing endlessLoop makes the running lap the last one; it ends on the end colour.
    /// </summary>
    public void Stop()
    {
        endlessLoop = false;
    }

    public void EnableComponent(MonoBehaviour component)
    {
        component.enabled = true;
    }

    public void DisableComponent(MonoBehaviour component)
    {
        component.enabled = false;
    }

    public void EnableObject(GameObject obj)
    {
        EnableGameObject(obj, true);
    }

    public void DisableObject(GameObject obj)
    {
        EnableGameObject(obj, false);
    }

    private void EnableGameObject(GameObject obj, bool value)
    {
        obj.SetActive(value);
    }

    public void DestroyObject(GameObject obj)
    {
        Destroy(obj);
    }
}
