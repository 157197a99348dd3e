/*
 * Turns trigger entries, collisions, particle hits or a blast on Start into hits sent through
 * ActorEvents.eventDamageDealt. On contact it finds the target's LucidDamageHandler, then deals
 * either a single hit plus physics force or an area blast, depending on damageRadius.
 * DealDamageToHandler rolls hit chance, then either forwards damage carried from a projectile
 * unchanged or rolls its own, scaled by difficulty and critical hits. The damageInfo field is one
 * object reused across hits. The static CreateDamageInfoFromAbility rolls the hits used by
 * ActorAbility.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolvoNix.Actors
{
    public class LucidDamageDealer : MonoBehaviour
    {
        public bool dealDamageOnEnter = true;
        public bool disableColliderOnTrigger = true;
        [Header("Settings")]
        public LayerMask layerMask;
        /// <summary>
        /// Compared with Random.value: 0.75 skips roughly one roll in four, and 1 never skips.
        /// </summary>
        [Range(0f, 1f)]
        public float hitChance = 1;

        [MinMaxIntRange(1, 999)]
        public RangedInt damageRange = new RangedInt(3, 5);
        public float damageMultiplier = 1;

        /// <summary>
        /// 0.125 means a single-target hit; any larger radius makes a contact deal an area blast.
        /// </summary>
        [Range(0.125f, 30f)]
        public float damageRadius = 0.125f;
        public bool dealAOEDamageOnStart = false;

        [Header("damage")]
        public DamageInfo.DamageType damageType = DamageInfo.DamageType.None;

        [Header("Physics")]
        public float blastForce = 250f;
        public float blastForceMultiplier = 1;

        public GameObject damageEffect;

        [HideInInspector]
        public DamageInfo damageInfo = new DamageInfo();
        /// <summary>
        /// Set by LucidProjectile when its damage has a source actor.
        /// </summary>
        [HideInInspector]
        public bool carriesDamage;

        protected Collider triggerCollider;

        /// <summary>
        /// Rolls ability damage, scaled by difficulty for non-player sources, then applies evasion
        /// and critical hits in that order; the target's resistance reduces it when it lands.
        /// </summary>
        public static DamageInfo CreateDamageInfoFromAbility(ActorAbility actorAbility, LucidActor source, LucidActor target)
        {
            float damageAmount = 0f;

            // The damage bounds are ints, so the int overload rolls from damageMin up to but not
            // including damageMax: 3 and 5 give 3 or 4.
            if (source.isPlayerCharacter)
                damageAmount = Random.Range(actorAbility.damageMin, actorAbility.damageMax);
            else
                damageAmount = Random.Range(actorAbility.damageMin, actorAbility.damageMax) * GameDifficulty.modifiedDifficulty;

            // Defense is compared with a 0..1 roll, so 0.2 evades about one hit in five; an evaded
            // hit carries 0 damage and no target handler.
            bool evasionCheck = (Random.value < target.character.defense);

            if (evasionCheck)
                return new DamageInfo(0f, source, null, actorAbility.damageType);

            // The critical check and multiplier are given damage type None rather than the
            // ability's type.
            bool isCritical = LucidDamageHandler.IsDamageCritical(source, DamageInfo.DamageType.None);

            if (isCritical)
                damageAmount = LucidDamageHandler.CalculateCriticalDamage(source, damageAmount, DamageInfo.DamageType.None);


            return new DamageInfo(damageAmount, source, target.damageHandler, actorAbility.damageType, isCritical);
        }
        /// <summary>
        /// A KillZone keeps a solid collider, so it is reached through OnCollisionEnter.
        /// </summary>
        private void Awake()
        {
            triggerCollider = GetComponent<Collider>();

            if (triggerCollider && !triggerCollider.isTrigger && damageType != DamageInfo.DamageType.KillZone)
                triggerCollider.isTrigger = true;
        }
        private void Start()
        {
            // The blast has no source actor, so DealAOEDamage broadcasts TakeDamage to every
            // handler in range instead of rolling each hit.
            if (dealAOEDamageOnStart)
            {
                damageInfo = new DamageInfo(Random.Range(damageRange.min, damageRange.max), null, null, damageType);
                DealAOEDamage();
            }
        }
        /// <summary>
        /// Collisions go through the same path as trigger entries.
        /// </summary>
        private void OnCollisionEnter(Collision other)
        {
            OnTriggerEnter(other.collider);
        }
        private void OnTriggerEnter(Collider other)
        {
            if (!dealDamageOnEnter)
                return;
            // The source is searched for only while it is unset, so a source copied in from a
            // projectile is kept.
            if (!damageInfo.sourceActor)
                damageInfo.sourceActor = GetComponentInParent<LucidActor>();

            if (other.isTrigger)
                return;

            // Disabling the collider limits a dealer to one contact; a KillZone keeps hitting.
            if (damageType != DamageInfo.DamageType.KillZone && disableColliderOnTrigger)
                triggerCollider.enabled = false;

            damageInfo.targetHandler = other.GetComponent<LucidDamageHandler>();

            if (!damageInfo.targetHandler)
                damageInfo.targetHandler = other.GetComponentInParent<LucidDamageHandler>();

            if (!damageInfo.targetHandler)
                damageInfo.targetHandler = other.GetComponentInParent<LucidDamageHandler>();

            if (damageRadius > .125f)
                DealAOEDamage();
            else if (damageInfo.targetHandler)
            {
                DealDamageToHandler(damageInfo.targetHandler);
                ApplyPhysicsForces(other.gameObject);
            }
            else
                ApplyPhysicsForces(other.gameObject);

            // The effect is placed at the hit object's position and parented to the object
            // entered.
            if (damageEffect && Physics.Raycast(transform.position, transform.forward, out RaycastHit hit))
                Instantiate(damageEffect, hit.transform.position, Quaternion.Euler(hit.normal), other.transform);
        }
        /// <summary>
        /// The hit object needs a Collider. The source is looked up again on every particle hit;
        /// above the single-target radius, the direct hit is dealt and then the blast.
        /// </summary>
        private void OnParticleCollision(GameObject other)
        {
            if (other.GetComponent<Collider>().isTrigger)
                return;

            damageInfo.sourceActor = GetComponentInParent<LucidActor>();
            damageInfo.targetHandler = other.GetComponent<LucidDamageHandler>();

            if (damageInfo.targetHandler)
            {
                if (damageRadius <= .125f || damageType == DamageInfo.DamageType.KillZone)
                    DealDamageToHandler(damageInfo.targetHandler);
                else
                {
                    DealDamageToHandler(damageInfo.targetHandler);
                    DealAOEDamage();
                }
            }
        }
        /// <summary>
        /// Only colliders on layerMask count. Hit colliders of the source actor itself get the
        /// broadcast message in place of a rolled hit. A handler with several colliders in range is
        /// dealt with once, at the first of them.
        /// </summary>
        public void DealAOEDamage()
        {
            // Only colliders on layerMask are collected.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, damageRadius, layerMask);
            HashSet<LucidDamageHandler> blastedHandlers = new HashSet<LucidDamageHandler>();

            for (int i = 0; i < hitColliders.Length; i++)
            {
                Collider col = hitColliders[i];

                LucidDamageHandler colDamageHandler = col.GetComponent<LucidDamageHandler>();

                if (!colDamageHandler)
                    colDamageHandler = col.GetComponentInParent<LucidDamageHandler>();

                // Colliders with no handler are each processed; a handler is processed only when
                // Add reports it new.
                if (!colDamageHandler || blastedHandlers.Add(colDamageHandler))
                {
                    // With no source actor set, handlers also get the broadcast rather than a
                    // rolled hit.
                    if (colDamageHandler && damageInfo.sourceActor && colDamageHandler != damageInfo.sourceActor.damageHandler)
                        DealDamageToHandler(colDamageHandler);
                    else if (colDamageHandler)
                        colDamageHandler.BroadcastMessage("TakeDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
                    else
                        col.BroadcastMessage("TakeDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
                }

                // Force goes to every collider in range, including repeats of a handler already
                // dealt with.
                ApplyPhysicsForces(hitColliders[i].gameObject);
            }
        }
        void ApplyPhysicsForces(GameObject other)
        {
            Rigidbody rb = other.GetComponent<Rigidbody>();
            // A push of blastForce * blastForceMultiplier, 250 by default, fading out over
            // damageRadius from this object.
            if (rb)
                rb.AddExplosionForce(blastForce * blastForceMultiplier, transform.position, damageRadius);
        }
        void DealDamageToHandler(LucidDamageHandler damageHandler)
        {
            if (!damageHandler || Random.value > hitChance)
                return;

            // Damage carried from an ability's projectile lands as the ability rolled it.
            if (carriesDamage)
            {
                // Sent as a fresh record bearing this handler, so the stored damage is neither
                // re-rolled nor changed.
                ActorEvents.eventDamageDealt.Invoke(new DamageInfo(damageInfo.damage, damageInfo.sourceActor, damageHandler, damageInfo.type, damageInfo.isCritical));
                return;
            }

            damageInfo.type = damageType;

            // A KillZone deals the target's whole current health, e.g. 37 at 37 health, and skips
            // the critical check.
            if (damageType == DamageInfo.DamageType.KillZone)
                damageInfo.damage = damageHandler.actor.character.health;
            else
                damageInfo.damage = (int)(Random.Range(damageRange.min, damageRange.max) * (damageInfo.sourceActor && damageInfo.sourceActor.isPlayerCharacter ? 1f : GameDifficulty.modifiedDifficulty));

            if (damageInfo.sourceActor && damageType != DamageInfo.DamageType.KillZone)
                damageInfo.isCritical = LucidDamageHandler.IsDamageCritical(damageInfo.sourceActor, damageInfo.type);

            damageInfo.targetHandler = damageHandler;

            if (damageInfo.isCritical)
                damageInfo.damage = LucidDamageHandler.CalculateCriticalDamage(damageInfo.sourceActor, damageInfo.damage, damageInfo.type);

            // The shared damageInfo object itself is sent, and the next hit overwrites it.
            ActorEvents.eventDamageDealt.Invoke(damageInfo);
        }
        /// <summary>
        /// The trigger collider must be a SphereCollider. All colliders in its radius are checked,
        /// with no layer filter, and only player characters whose LucidActor sits on the collider's
        /// own object are hit.
        /// </summary>
        public void DamageOverTimeTick()
        {
            SphereCollider colliderSphere = (SphereCollider)triggerCollider;
            Collider[] colliders = Physics.OverlapSphere(transform.position, colliderSphere.radius);
            foreach (Collider other in colliders)
            {
                LucidActor actor = other.GetComponent<LucidActor>();
                if (actor)
                {
                    if (actor.isPlayerCharacter)
                        DealDamageToHandler(actor.damageHandler);
                }
            }
        }
    }
}
