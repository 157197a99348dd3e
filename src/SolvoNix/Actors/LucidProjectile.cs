/*
 * Physics projectile. Start caches its Rigidbody and TrailRenderer, Launch pushes it forward with
 * a force, and FixedUpdate turns its nose toward the direction of travel. When it enters a solid
 * collider it spawns an impact effect and copies its damageInfo into a LucidDamageDealer, taken
 * from itself or else from the effect. It is then destroyed or, if sticky, pinned at the hit
 * point.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    public class LucidProjectile : MonoBehaviour
    {
        public int manaCost = 5;
        public bool startActive = true;
        /// <summary>
        /// Passed to AddForce as the launch force, and read by ActorAbility as the speed for
        /// working out how far to lead a target.
        /// </summary>
        public float velocity = 300f;
        public bool persistAfterCollision;

        public bool isSticky;
        public GameObject impactEffect;
        public LayerMask impactLayerMask;
        public bool copyLayerMaskOnDamage = false;

        [HideInInspector]
        public DamageInfo damageInfo = new DamageInfo();

        [HideInInspector]
        public Rigidbody rigidbody;
        [HideInInspector]
        public TrailRenderer trailRenderer;


        public void Start()
        {
            rigidbody = GetComponent<Rigidbody>();
            trailRenderer = GetComponent<TrailRenderer>();
        }

        private void FixedUpdate()
        {
            // In FixedUpdate deltaTime is the fixed step, so at 0.02 the nose turns 2% of the way
            // toward the velocity each step. It needs Start to have run first.
            transform.forward = Vector3.Slerp(transform.forward, rigidbody.velocity.normalized, Time.deltaTime);
        }
        public void Launch(float velocity)
        {
            // A value of 0 launches nothing, leaving the body as it is.
            if (velocity != 0)
                GetComponent<Rigidbody>().AddForce(transform.forward * velocity);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.isTrigger)
                return;

            LucidDamageDealer damageDealer = GetComponent<LucidDamageDealer>();

            if (impactEffect)
            {
                GameObject effect = Instantiate(impactEffect);
                effect.transform.position = transform.position;

                // The effect's dealer is used only when the projectile has none of its own.
                if (!damageDealer)
                    damageDealer = effect.GetComponent<LucidDamageDealer>();
            }

            if (damageDealer != null)
            {
                if (copyLayerMaskOnDamage)
                    damageDealer.layerMask = impactLayerMask;

                // Field values are copied, so the dealer keeps its own record once the projectile
                // is destroyed.
                DamageInfo.SetDamageInfo(damageInfo, damageDealer.damageInfo);
                // An ability that launched the projectile set its source; the dealer lands that
                // ability's damage in place of its own roll.
                damageDealer.carriesDamage = damageInfo.sourceActor;
            }

            // Colliders are switched off before Destroy so no further contacts reach this handler
            // before the object is removed.
            if (!persistAfterCollision)
            {
                foreach (Collider collider in GetComponents<Collider>())
                    collider.enabled = false;

                Destroy(gameObject);
            }
            else if (isSticky)
            {
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
                foreach (Collider collider in GetComponents<Collider>())
                    collider.enabled = false;

                if (trailRenderer)
                    trailRenderer.enabled = false;

                // Snaps to the nearest point on the hit collider's bounds, then backs off 0.8
                // units along its own forward axis.
                transform.position = other.GetComponent<Collider>().ClosestPointOnBounds(transform.position);
                transform.position -= transform.forward * .8f;

                // It is parented only to objects tagged LocalPlayer, so it follows them as they
                // move.
                if (other.CompareTag("LocalPlayer"))
                    transform.parent = other.transform;
            }
        }
    }

}
