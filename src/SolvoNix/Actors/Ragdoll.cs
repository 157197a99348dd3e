using UnityEngine;

namespace SolvoNix.Actors
{
    /// <summary>
    /// The physics copy of a destroyed actor, pushed by IDeathRagdoll with one force shared by all
    /// of its bodies.
    /// </summary>
    public class Ragdoll : MonoBehaviour
    {
        public void ApplyForce(Vector3 force)
        {
            foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
                body.AddForce(force);
        }
    }
}
