/*
 * Pushes the rigidbody away from the attacker with a fixed upward tilt on every attack received.
 * Awake caches the Rigidbody, so one must sit on the same object.
 */
#region Using declarations
using UnityEngine;
#endregion // Using declarations

namespace SolvoNix.Actors
{
    /// <summary>
    /// This interface component handles the knockback upon receiving an attack
    /// </summary>
    public class IKnockback : MonoBehaviour, I_Damagable
    {
        #region Variables
        public float forceToAdd;

        Rigidbody rigidBody;
        #endregion

        #region Public methods
        public void OnAttackReceived(DamageInfo attack)
        {
            Vector3 forceDirection = transform.position - attack.sourceActor.transform.position;

            forceDirection.y += 0.5f;
            // The 0.5 is added before normalizing. A purely horizontal (1,0,0) becomes about
            // (0.89,0.45,0), so the push length stays equal to forceToAdd.
            forceDirection.Normalize();

            rigidBody.AddForce(forceDirection * forceToAdd);
        }
        #endregion // Public methods

        #region Private/internal methods
        private void Awake()
        {
            rigidBody = GetComponent<Rigidbody>();
        }
        #endregion // Private methods
    }
}
