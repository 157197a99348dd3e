/*
 * Makes an object flash while it is the player's current target. Each target-changed event either
 * starts this object's emission loop, when the passed transform is its own, or clears its active
 * flag, which lets the running loop fade out.
 */
using UnityEngine;

public class Targetable : MonoBehaviour, ITargetable
{
    public Material material {get; protected set;}
    public bool isActiveTarget {get; protected set;}
    
    public Gradient activeGradient;
    [Range(0,10)]
    public float activeFlashSpeed = 1f;
    [HideInInspector]
    public SkinnedMeshRenderer renderer;
    private Coroutine visuals;


    void Awake()
    {
        // Needs a SkinnedMeshRenderer in the children, because the next line reads from it.
        renderer = GetComponentInChildren<SkinnedMeshRenderer>();
        material = renderer.sharedMaterial;
        
        GameEvents.eventPlayerTargetChanged.AddListener(ActivateTarget);
    }

    void OnDestroy()
    {
        GameEvents.eventPlayerTargetChanged.RemoveListener(ActivateTarget);
    }
    
    public void ActivateTarget(Transform transform)
    {
        if(transform == this.transform)
        {
            isActiveTarget = true;
            // Stops any earlier loop first, so retargeting during a fade-out leaves only one loop
            // running.
            if (visuals != null) StopCoroutine(visuals);
            visuals = StartCoroutine(ProcessVisuals());
        }
        else
            DeactiveTarget();
    }

    public void DeactiveTarget()
    {
        isActiveTarget = false;
        StopCoroutine(ProcessVisuals());
    }

    public System.Collections.IEnumerator ProcessVisuals()
    {
        float delta = 0;
        
        while(isActiveTarget)
        {
            DynamicGI.SetEmissive(renderer, activeGradient.Evaluate(delta));
            // Delta wraps to 0 once it would pass 1; at speed 1 the gradient repeats about once a
            // second.
            delta = delta + Time.deltaTime * activeFlashSpeed > 1f ? 0f : delta + Time.deltaTime * activeFlashSpeed;
            yield return null;
        }

        // After deactivation delta counts down to 0, fading the colour back along the gradient.
        while(delta > 0)
        {
            DynamicGI.SetEmissive(renderer, activeGradient.Evaluate(delta));
            delta -= Time.deltaTime * activeFlashSpeed;
            yield return null;
        }

        DynamicGI.SetEmissive(renderer, activeGradient.Evaluate(0));
    }
}
