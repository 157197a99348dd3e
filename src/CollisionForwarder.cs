/*
 * Forwards Unity physics callbacks from this object's collider to the global GameEvents. Trigger
 * events also pass the cached collider, so listeners can tell which collider fired. Collision
 * enter passes only the Collision.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CollisionForwarder : MonoBehaviour
{
    public delegate void TriggerEvent(Collider other);
    public TriggerEvent OnTrigger { get; set; }
    
    public delegate void CollisionEvent(Collision collision);
    public CollisionEvent OnCollision { get; set; }
    
    // important if we only have one collider on the object, but multiple scripts using it
    private Collider thisCollider;
    
    void Awake()
    {
        // Cached once here so that each trigger event passes the same collider reference.
        thisCollider = GetComponent<Collider>();
    }
    
    void OnTriggerEnter(Collider other)
    {
        GameEvents.eventTriggerEnter.Invoke(other, thisCollider);
    }

    void OnTriggerExit(Collider other)
    {
        GameEvents.eventTriggerExit.Invoke(other, thisCollider);
    }

    void OnTriggerStay(Collider other)
    {
        GameEvents.eventTriggerStay.Invoke(other, thisCollider);
    }
    
    void OnCollisionEnter(Collision collision)
    {
        GameEvents.eventCollisionEnter.Invoke(collision);
    }
}
