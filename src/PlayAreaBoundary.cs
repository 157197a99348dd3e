/*
 * Trigger volume that tells objects when they leave or re-enter the play area by broadcasting a
 * named message to the object and its children. Warning takes precedence: death messages go out
 * only when warningBoundary is off.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PlayAreaBoundary : MonoBehaviour
{
    [Header("Boundry Type")]
    public bool warningBoundary = true;
    public bool deathBoundary;

    public Collider boundryCollider { get; private set; }

    void OnEnable()
    {
        // With neither type selected the component disables itself, leaving boundryCollider unset.
        if(!warningBoundary && !deathBoundary)
        {
            this.enabled = false;
            return;
        }

        boundryCollider = GetComponent<Collider>();
    }

    void OnTriggerExit(Collider other)
    {
        // Objects without a matching handler are skipped rather than logging an error.
        if(warningBoundary)
            other.gameObject.BroadcastMessage("WarningBoundaryBreached", SendMessageOptions.DontRequireReceiver);
        else if(deathBoundary)
            other.gameObject.BroadcastMessage("DeathBoundaryBreached", SendMessageOptions.DontRequireReceiver);
    }

    void OnTriggerEnter(Collider other)
    {
        if(warningBoundary)
            other.gameObject.BroadcastMessage("WarningBoundaryMaintained", SendMessageOptions.DontRequireReceiver);
        else if(deathBoundary)
            other.gameObject.BroadcastMessage("DeathBoundaryMaintained", SendMessageOptions.DontRequireReceiver);
    }
}
