/*
 * Connects an actor to the global damage and death events. Every handler listens to the same
 * static ActorEvents, and each one acts only on messages aimed at its own actor. The soft damage
 * event goes through Damage, which drops hits on disabled, unready, dead or self-damaging actors,
 * while the hard event calls TakeDamage directly without those checks. TakeDamage spawns hit
 * effects, damages the character data, plays sounds, and then either raises the kill event or
 * triggers a hit animation. On the kill event, only the victim's handler hides its meshes and
 * spawns death objects.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using Random = UnityEngine.Random;

namespace SolvoNix.Actors
{
    public class LucidDamageHandler : MonoBehaviour
    {
        #region Variables

        [HideInInspector] public float outgoingDamageModifier = 1f;
        [HideInInspector] public float incomingDamageModifier = 1f;
        /// <summary>
        /// When set, spawned damage and death objects copy the attacker's Rigidbody velocity.
        /// </summary>
        [HideInInspector] public bool inheritPhysicsForces = true;
        [HideInInspector] public bool hideMeshOnDeath;
        [HideInInspector] public List<GameObject> damageSpawnObjects = new List<GameObject>();
        [HideInInspector] public List<GameObject> deathSpawnObjects = new List<GameObject>();

        [HideInInspector] public UnityEvent OnActorDamagedEvent = new UnityEvent();
        [HideInInspector] public UnityEvent OnActorKilledEvent = new UnityEvent();

        public LucidActor actor { get; protected set; }

        #endregion

        //---------- Public Methods Start ------------

        #region Public Methods - Static

        public static bool IsDamageCritical(LucidActor actor, DamageInfo.DamageType damageType = DamageInfo.DamageType.None)
        {
            // Random.value lies in 0..1, so a chance of 0 never crits.
            return (Random.value < actor.character.criticalChance);
        }

        public static float CalculateCriticalDamage(LucidActor actor, float damageValue, DamageInfo.DamageType damageType = DamageInfo.DamageType.None)
        {
            // A multiplier of 2 turns 10 damage into 20.
            return damageValue * actor.character.criticalMultiplier;
        }

        public static float CalculateMitigatedDamage(LucidActor actor, float damageValue, DamageInfo.DamageType damageType = DamageInfo.DamageType.None)
        {
            // With resistance 0.25, 10 damage becomes 10 / 1.25 = 8.
            return damageValue / (1f + actor.character.resistance);
        }

        #endregion

        //---------- Public Methods End --------------

        //---------- Protected Methods Start ---------

        #region Protected Methods

        protected virtual void Awake()
        {
            // Awake runs before any event can arrive, so actor is set before the listeners below
            // use it. An override of Awake must call this base method to keep the subscriptions.
            actor = GetComponent<LucidActor>();

            ActorEvents.eventDamageDealt.AddListener(OnDamageDealt);
            // The hard channel goes straight to TakeDamage and bypasses the enabled, readiness and
            // self-damage checks in Damage.
            ActorEvents.eventDamageDealtHard.AddListener(TakeDamage);
            ActorEvents.eventActorKilled.AddListener(OnActorKilled);
        }

        private void Start()
        {
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            CancelInvoke();

            // The events are static and outlive this component, so the listeners are removed here
            // to stop calls into a destroyed object.
            ActorEvents.eventDamageDealt.RemoveListener(OnDamageDealt);
            ActorEvents.eventDamageDealtHard.RemoveListener(TakeDamage);
            ActorEvents.eventActorKilled.RemoveListener(OnActorKilled);
        }

        protected virtual void OnDamageDealt(DamageInfo damageInfo)
        {
            Damage(damageInfo);
        }

        protected virtual void Damage(DamageInfo damageInfo)
        {
            // Ignores self damage, disabled or inactive handlers, and actors that are not ready
            // yet or dead.
            if (!enabled || !gameObject.activeSelf || damageInfo == null || damageInfo.sourceActor == actor || actor.readinessState == LucidActor.ReadinessStates.NotReady || actor.readinessState == LucidActor.ReadinessStates.Dead)
            {
                return;
            }

            TakeDamage(damageInfo);
        }

        protected virtual void TakeDamage(DamageInfo damageInfo)
        {
            // Every handler hears each broadcast, and only the one named as the target continues.
            if (damageInfo.targetHandler != this)
            {
                return;
            }

            for (int i = 0; i < damageSpawnObjects.Count; i++)
            {
                // Each spawned object is placed at this actor's position with no parent.
                GameObject go = Instantiate(damageSpawnObjects[i]);
                go.transform.position = transform.position;

                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (inheritPhysicsForces && rb && damageInfo.sourceActor)
                {
                    Rigidbody attackerRb = damageInfo.sourceActor.GetComponent<Rigidbody>();
                    if (attackerRb)
                    {
                        rb.velocity = attackerRb.velocity;
                    }
                }
            }

            // Invincible actors still get effects, the damaged event, sounds and the death check;
            // only their health is left alone.
            if (!actor.isInvincible)
            {
                actor.character.TakeDamage(damageInfo);
            }

            OnActorDamagedEvent.Invoke();

            if (actor.audio && actor.audio.hitSounds && actor.audio.hitSounds.clips.Count > 0)
            {
                // Impact sounds play only for the three physical damage types.
                if (damageInfo.type == DamageInfo.DamageType.Crushing || damageInfo.type == DamageInfo.DamageType.Piercing || damageInfo.type == DamageInfo.DamageType.Slashing)
                {
                    actor.audio.hitSounds.PlayRandomOneShot(actor.gameObject, actor.audio.audioSource);
                }
            }
            
            if (actor.audio && actor.audio.hitPainSounds && actor.audio.hitPainSounds.clips.Count > 0)
            {

                // A pain sound starts if the source is idle, or once playback has passed the clip
                // length times soundRepeatGate. For a 2 s clip with a gate of 0.5, a new pain
                // sound is allowed after 1 s.
                if (!actor.audio.audioSource.isPlaying || (actor.audio.audioSource.clip && (actor.audio.audioSource.clip.length * actor.audio.soundRepeatGate) < actor.audio.audioSource.time))
                {
                    actor.audio.PlayRandomSoundFromList(actor.audio.hitPainSounds);
                }
            }
            
            // Health below 1 counts as a kill, so a fraction such as 0.4 left over still kills. An
            // actor already dead is not killed again.
            if (actor.character.health < 1)
            {
                if (actor.readinessState == LucidActor.ReadinessStates.Dead)
                    return;
                // The kill is broadcast rather than handled here, so every handler and any other
                // listener sees it. The victim's own handler picks it up through its victim check.
                ActorEvents.eventActorKilled.Invoke(actor, damageInfo.sourceActor);
                Debug.LogFormat("Actor Killed(victim:{0}, killer:{1})", actor?.gameObject?.name, damageInfo?.sourceActor?.gameObject?.name);
            }
            else if (actor.animator && actor.animator.hitFrontTriggers.Count > 0)
            {
                // The hit animation plays only when the actor survived the hit.
                actor.animator.ProcessAnimatorParameterList(actor.animator.hitFrontTriggers, actor.animator.hitAnimBlendValue);
            }
        }

        protected virtual void OnActorKilled(LucidActor victim, LucidActor killer)
        {
            // if this isn't the victim, return.
            if(victim != actor)
            {
                return;
            }

            // Hide mesh for death
            if (hideMeshOnDeath)
            {
                // Only SkinnedMeshRenderers on this object and its children are hidden; other
                // renderer types stay visible.
                SkinnedMeshRenderer[] meshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer meshRenderer in meshRenderers)
                {
                    meshRenderer.enabled = false;
                }
            }

            for (int i = 0; i < deathSpawnObjects.Count; i++)
            {
                // A null parent puts the spawn at the scene root, so it is not hidden or destroyed
                // along with the actor.
                GameObject go = Instantiate(deathSpawnObjects[i], null);
                go.transform.position = transform.position;

                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (inheritPhysicsForces && rb && killer)
                {
                    Rigidbody attackerRb = killer.GetComponent<Rigidbody>();
                    if (attackerRb)
                    {
                        rb.velocity = attackerRb.velocity;
                    }
                }
            }

            OnActorKilledEvent.Invoke();
        }

        #endregion

        //---------- Protected Methods End -----------
    }
}
