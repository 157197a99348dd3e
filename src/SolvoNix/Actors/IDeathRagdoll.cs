/*
 * Spawns a ragdoll in place of this object when it is destroyed and pushes it away from the
 * destroying actor. The push points from the destroyer to this object, gets an upward boost, and
 * is then scaled by force.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    public class IDeathRagdoll : MonoBehaviour, I_Destructible
    {
        public Ragdoll ragdollObject;
        public float force;
        public float lift;

        public void OnDestruction(LucidActor destroyer)
        {
            Ragdoll rag = Instantiate(ragdollObject, transform.position, transform.rotation);
            
            // determine the force to add
            Vector3 forceToAdd = (transform.position - destroyer.transform.position);
            forceToAdd.Normalize();
            // Lift is added after normalizing, so it is not a share of a unit vector. For example,
            // a destroyer at the origin and this object at (3,0,4) give (0.6,0,0.8), and a lift of
            // 0.5 turns that into (0.6,0.5,0.8) before scaling.
            forceToAdd.y += lift;

            // add the force
            rag.ApplyForce(forceToAdd * force);
        }
    }
}
