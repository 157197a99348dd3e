/*
 * Data asset for one actor ability: its damage, cooldown, aim offsets, animation triggers and
 * effect prefabs. Execute returns a random animation trigger and starts two coroutines on the
 * source actor: one fills damageInfo a frame later, the other counts the cooldown down.
 * SpawnAbilityEffect creates an effect prefab after a delay. If the prefab carries a
 * LucidProjectile, it copies damageInfo into it with owner as the source, aims it at the owner's
 * combatant target and launches it. damageInfo and cooldown live on this asset instance, so every
 * user of the instance shares them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolvoNix.Actors
{
    [System.Serializable, CreateAssetMenu(fileName = "Actor Ability", menuName = "SolvoNix/Actors/New Ability", order = 100)]
    public class ActorAbility : ScriptableObject
    {
        [HideInInspector]
        public Sprite iconSprite;
        [HideInInspector, TextArea(5, 5)]
        public string description;
        [HideInInspector, MinMaxFloatRange(0, 100f)]
        public RangedFloat range = new RangedFloat(0, 2.5f);
        [HideInInspector]
        public DamageInfo.DamageType damageType;
        [HideInInspector]
        public int damageMin;
        [HideInInspector]
        public int damageMax;
        [HideInInspector, Range(0, 120f)]
        public float cooldownTime = 1f;
        /// <summary>
        /// Used when the target stands at or below the owner's height; aimOffsetHigh is used when
        /// the target stands higher.
        /// </summary>
        [HideInInspector]
        public Vector3 aimOffsetLow = Vector3.zero;
        [HideInInspector]
        public Vector3 aimOffsetHigh = Vector3.zero;
        /// <summary>
        /// Turns the owner's distance to its target into extra upward aim: a distance of 20 times
        /// .05 adds 1 unit of height.
        /// </summary>
        [HideInInspector, Range(.001f, 1f)]
        public float distanceModifier = .001f;
        [HideInInspector]
        public List<AnimatorParameter> animationTriggers = new List<AnimatorParameter>();
        [HideInInspector]
        public List<SpecialEffect> startAbilityEffects = new List<SpecialEffect>();
        [HideInInspector]
        public List<SpecialEffect> activeAbilityEffects = new List<SpecialEffect>();
        [HideInInspector]
        public List<SpecialEffect> endAbilityEffects = new List<SpecialEffect>();

        /// <summary>
        /// Read by SpawnAbilityEffect and AimProjectile, so it must be set before a projectile
        /// effect spawns.
        /// </summary>
        [HideInInspector]
        public LucidActor owner;
        public DamageInfo damageInfo { get; protected set; } = null;
        public float cooldown { get; protected set; } = 0f;

        /// <summary>
        /// Clears runtime state each time the asset is enabled, so a cooldown or damage roll left
        /// from earlier play does not carry over.
        /// </summary>
        private void OnEnable()
        {
            damageInfo = new DamageInfo();
            cooldown = 0f;
        }

        /// <summary>
        /// Counts cooldown down by frame time until it reaches 0; 1 second takes about 60 frames at
        /// 60 fps. The do-while runs at least one frame even when cooldownTime is 0, and the last
        /// assignment clears the final frame's negative overshoot.
        /// </summary>
        public IEnumerator ProcessCooldown()
        {
            cooldown = cooldownTime;

            do
            {
                cooldown -= Time.deltaTime;
                yield return null;
            }
            while (cooldown > 0);

            cooldown = 0f;
        }

        [System.Serializable]
        public enum EffectTransforms
        {
            Source_Head,
            Source_Mainhand,
            Source_Offhand,
            Source_BodyUpper,
            Source_BodyCenter,
            Source_FootLeft,
            Source_FootRight,
            Source_Ground,
            Target_Head,
            Target_Mainhand,
            Target_Offhand,
            Target_BodyUpper,
            Target_BodyCenter,
            Target_FootLeft,
            Target_FootRight,
            Target_Ground
        }
        [System.Serializable]
        public struct SpecialEffect
        {
            public GameObject prefabObject;
            public EffectTransforms effectTransform;
            public ObjectSpace objectSpace;

            public enum ObjectSpace { Parent_Local, Parent_World }
        }
        public IEnumerator SpawnAbilityEffect(SpecialEffect effect, Transform parent, LayerMask layer, float delay = 0f)
        {
            Transform parentTransform = null;

            // The parent is chosen before the delay. Only Parent_Local parents the instance;
            // Parent_World leaves it unparented but still copies the parent's position and
            // rotation below.
            if (effect.objectSpace == SpecialEffect.ObjectSpace.Parent_Local)
                parentTransform = parent.transform;

            yield return new WaitForSeconds(delay);

            GameObject instance = Instantiate(effect.prefabObject, parentTransform);

            instance.layer = layer;

            // Only direct children get the layer; deeper descendants keep their own.
            foreach (Transform child in instance.transform)
                child.gameObject.layer = layer;

            instance.transform.position = parent.transform.position;
            instance.transform.rotation = parent.transform.rotation;

            LucidProjectile projectile = instance.GetComponent<LucidProjectile>();

            if (projectile)
            {
                damageInfo.sourceActor = owner;

                DamageInfo.SetDamageInfo(damageInfo, projectile.damageInfo);

                Vector3 aimOffset = new Vector3();

                if (owner.combatant.targetInfo.transform.position.y <= owner.transform.position.y)
                    aimOffset = aimOffsetLow;
                else
                    aimOffset = aimOffsetHigh;

                // The aim point is the led target position plus aimOffset plus (0, aimOffset.y +
                // distance * distanceModifier, 0), so the offset's y counts twice. An offset y of
                // 1, a distance of 10 and a modifier of .05 give 2.5 units above the lead point.
                projectile.transform.LookAt(AimProjectile(owner.combatant.targetInfo, projectile) + (aimOffset + new Vector3(0, aimOffset.y + (owner.distanceToActiveTarget * distanceModifier), 0)));

                projectile.Launch(projectile.velocity);
            }
        }
        /// <summary>
        /// Leads the target by half its Rigidbody velocity over the projectile's travel time. At 30
        /// units and velocity 300 the travel time is 0.1 s, so a target moving at 10 units/s is led
        /// by 0.5 units. The target transform needs a Rigidbody.
        /// </summary>
        Vector3 AimProjectile(TargetInfo targetInfo, LucidProjectile projectile)
        {
            Vector3 targetPosition = targetInfo.transform.position;
            Vector3 targetVelocity = targetInfo.transform.GetComponent<Rigidbody>().velocity * .5f;
            float closureTime = (targetPosition - owner.transform.position).magnitude / projectile.velocity;
            return targetPosition + closureTime * targetVelocity;
        }
        /// <summary>
        /// The returned trigger is indexed from animationTriggers, so the list needs at least one
        /// entry. Both coroutines run on source and stop if it is disabled or destroyed.
        /// </summary>
        public AnimatorParameter Execute(LucidActor source, LucidActor target)
        {
            int triggerIndex = Random.Range(0, animationTriggers.Count);

            source.StartCoroutine(ExecuteAbility(source, target));
            source.StartCoroutine(ProcessCooldown());

            return animationTriggers[triggerIndex];
        }
        /// <summary>
        /// damageInfo is reset at once. After one frame it is replaced with a rolled hit, but only
        /// if both actors still exist and damageType is not None; otherwise it stays a zero-damage
        /// record.
        /// </summary>
        IEnumerator ExecuteAbility(LucidActor source, LucidActor target)
        {
            damageInfo = new DamageInfo();

            yield return null;

            if (!source || !target)
                yield break;

            if (damageType != DamageInfo.DamageType.None)
                damageInfo = LucidDamageDealer.CreateDamageInfoFromAbility(this, source, target);
        }
    }    

}
