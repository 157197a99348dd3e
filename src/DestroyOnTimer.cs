using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component to destroy a GameObject after a certain amount of time
/// </summary>
public class DestroyOnTimer : MonoBehaviour
{
    // The amount of time before the object is destroyed
    public float delayTime = 5;
    // A transition vector will be applied to the object before it is destroyed
    public Vector3 transitionVector = Vector3.zero;
    /// <summary>
    /// Must be above zero for the slide to run, since every step divides by it.
    /// </summary>
    public float transitionTime = 0;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delayTime);

        // If we have a transitional vector, apply it to the transform over time before destroying
        if (transitionVector != Vector3.zero && transitionTime > 0)
        {
            // First, figure out the target position
            Vector3 targetVector = transform.position + transitionVector;

            // Go through and update our object's position over the transition time
            float time = 0;
            while (time < 1)
            {
                // Each frame covers deltaTime/transitionTime of the remaining gap, so it eases
                // out: at 60 fps over 2 s, about 63% of transitionVector is covered.
                transform.position = Vector3.Lerp(transform.position, targetVector, Time.deltaTime / transitionTime);

                // Wait until the next frame
                yield return null;
                time += Time.deltaTime / transitionTime;
            }
        }

        // Destroy the object we're attached to when the transition is done (or right away, if there's no transion)
        Destroy(gameObject);
    }
}
