/*
 * Runs combat for a non-player actor: finding a target, chasing it, picking an ability and
 * spawning that ability's effects. ScanForVisibleActors asks the actor's sensors what they can
 * see, ranks the results by faction standing and passes the most disliked enemy to SetTarget.
 * SetTarget sets Aggro and can start a coroutine that hands the target to same-faction actors
 * within socialRange through their eventSetTarget. PersueAndAttack steers toward the target, takes
 * the first ability that is off cooldown and, when in range, runs it and plays an attack sound.
 * Most methods share targetInfo; ResetTarget clears it, while PickUpTarget and ReleaseTarget
 * change the target's parenting and movement components.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

using DG.Tweening;


namespace SolvoNix.Actors
{
    // Class currently exclusive to the npc/enemy characters.
    public class LucidCombatant : MonoBehaviour
    {
        /// <summary>
        /// Shared by every combatant. It sets the length, in seconds, of each countdown started by
        /// TriggerGlobalCooldown.
        /// </summary>
        public static float globalCooldownTime = 1.0f;

        #region Types ///////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Pairs an ability asset with a 0..1 chance value.
        /// </summary>
        [System.Serializable]
        public class CombatAbility
        {
            public ActorAbility ability;

            [Range(0, 1)]
            public float useChance = 0.5f;
        }

        /// <summary>
        /// Event that carries a TargetInfo. Each combatant listens to its own instance from Start,
        /// and AlertNearbyAlliesToTarget invokes it on allies.
        /// </summary>
        public class EventSetTarget : UnityEvent<TargetInfo> { }
        #endregion

        #region Variables ///////////////////////////////////////////////////////////////////////

        #region Serialized

        /// <summary>
        /// Entries authored in the editor. CacheAbilities replaces each entry's ability with a copy
        /// owned by this actor.
        /// </summary>
        [HideInInspector]
        public List<CombatAbility> combatAbilities = new List<CombatAbility>();

        /// <summary>
        /// Rebuilt by CacheAbilities and holds the same CombatAbility objects as combatAbilities.
        /// Its order is the priority order used by GetNextAvailableAbility.
        /// </summary>
        [HideInInspector]
        public List<CombatAbility> abilities = new List<CombatAbility>();

        #endregion External

        /// <summary>
        /// Seconds left on the global cooldown, counted down by ProcessGlobalCooldown. It is 0 when
        /// no countdown is running.
        /// </summary>
        public float currentGlobalCooldown { get; protected set; } = 0f;

        public ActorAbility activeAbility { get; protected set; }
        /// <summary>
        /// The ability chosen on the pass before the current activeAbility was picked.
        /// </summary>
        public ActorAbility previousAbility { get; protected set; }

        public int currentAttackIndex { get; protected set; } = 0;

        public string currentAttackStateName { get; protected set; }

        public LucidActor actor { get; protected set; }

        [HideInInspector]
        public string autoTargetTag;

        /// <summary>
        /// When true, every PersueAndAttack call rebuilds abilities, which picks up changes made to
        /// combatAbilities.
        /// </summary>
        [HideInInspector]
        public bool recacheAbilitiesOnTick = false;

        /// <summary>
        /// Current target. A TargetInfo whose actor is null means there is no target, which is what
        /// HasTarget checks.
        /// </summary>
        [HideInInspector]
        public TargetInfo targetInfo = new TargetInfo();
        /// <summary>
        /// Set by PickUpTarget and cleared by ReleaseTarget. ResetTarget releases the target first
        /// when this is set.
        /// </summary>
        [HideInInspector]
        public bool targetIsPickedUp = false;

        /// <summary>
        /// Filled by ScanForVisibleActors, with the most disliked enemy at index 0.
        /// </summary>
        [HideInInspector]
        public List<LucidActor> visibleEnemyActors;
        [HideInInspector]
        public List<LucidActor> visibleFriendlyActors;

        /// <summary>
        /// Allies invoke this through AlertNearbyAlliesToTarget. The OnEventSetTarget listener
        /// added in Start makes this combatant take that target.
        /// </summary>
        public EventSetTarget eventSetTarget = new EventSetTarget();

        #endregion

        #region Built-ins ///////////////////////////////////////////////////////////////////////

        void Awake()
        {
            actor = GetComponent<LucidActor>();
        }

        void Start()
        {
            // Cannot put this into abilityEvent itself since it does not have the
            // accessor to the LucidCombatant.
            eventSetTarget.AddListener(OnEventSetTarget);
            // Runs after Awake has set actor, because CacheAbilities writes actor as the owner of
            // each ability.
            CacheAbilities();
        }

        void OnDestroy()
        {
            StopAllCoroutines();
            CancelInvoke();
        }

        #endregion

        #region Implementation //////////////////////////////////////////////////////////////////

        /// <summary>
        /// Rebuilds abilities from combatAbilities on every call. An ability asset is replaced by
        /// this actor's own copy the first time, so owner and cooldown are never shared between
        /// actors; the name and owner writes land on that copy.
        /// </summary>
        private void CacheAbilities()
        {
            // Clearing first keeps repeated calls from adding duplicate entries.
            abilities.Clear();
            for (int i = 0; i < combatAbilities.Count; i++)
            {
                // The name is read before cloning because Instantiate gives the copy a name ending
                // in (Clone); the original name is written back below.
                string assetName = combatAbilities[i].ability.name;

                // After the first call, the stored ability is already this actor's copy. Later
                // calls, such as those made under recacheAbilitiesOnTick, reuse it instead of
                // cloning again.
                if (combatAbilities[i].ability.owner != actor)
                    combatAbilities[i].ability = Instantiate(combatAbilities[i].ability);
                abilities.Add(combatAbilities[i]);
                ActorAbility clone = abilities[abilities.Count - 1].ability;
                clone.name = assetName;
                clone.owner = actor;
            }
        }

        /// <summary>
        /// Invoke finds the method by its name string, so renaming ScanForVisibleActors stops this
        /// call from reaching it. The CancelInvoke in OnDestroy drops any scan still pending.
        /// </summary>
        public void QueueVisualScanning(float delay)
        {
            Invoke("ScanForVisibleActors", delay);
        }

        /// <summary>
        /// Scans only while there is no target; an existing target is kept until something clears
        /// targetInfo.
        /// </summary>
        public void ScanForVisibleActors()
        {
            if (targetInfo.actor)
                return;

            // Cache a list of actors within the view cone.
            if (visibleEnemyActors != null)
                visibleEnemyActors.Clear();
            if (visibleFriendlyActors != null)
                visibleFriendlyActors.Clear();

            List<LucidActor> visibleActorsList = new List<LucidActor>();
            // The sensors fill the list and return it; only the returned reference is used after
            // this.
            visibleActorsList = actor.sensors.ScanForVisibleActors(visibleActorsList);

            if (visibleActorsList != null && visibleActorsList.Count > 0)
            {
                SortVisibleActors(visibleActorsList, visibleEnemyActors, visibleFriendlyActors);
            }

            // After sorting, index 0 holds the most disliked enemy, so that actor is the one
            // considered for targeting.
            if (visibleEnemyActors.Count > 0)
            {
                LucidActor firstEnemyActor = visibleEnemyActors[0];
                // Enemies without a damage handler are never targeted by this scan.
                if (firstEnemyActor.damageHandler)
                {
                    // Prohibit targeting of dead bodies/corpse actors.
                    if (firstEnemyActor.character.health < 1f)
                        return;

                    TargetInfo newTarget = new TargetInfo();
                    if (newTarget.actor = targetInfo.actor)
                        return;
                    // When the enemy is a projectile, the target transform becomes whoever fired
                    // it, while targetInfo.actor stays the projectile.
                    LucidProjectile missileProperties = visibleEnemyActors[0].GetComponent<LucidProjectile>();
                    if (missileProperties && missileProperties.damageInfo.sourceActor.transform)
                    {
                        print(string.Format("{0}: Detected enemy missile, targeting missile actor '{1}'!", gameObject.name, visibleEnemyActors[0].gameObject.name));
                        newTarget.transform = missileProperties.damageInfo.sourceActor.transform;
                    }
                    else
                        newTarget.transform = firstEnemyActor.transform;
                    newTarget.actor = firstEnemyActor;

                    // SetTarget fills targetInfo, so the log line below reads the new target's
                    // name.
                    SetTarget(newTarget);
                    print(string.Format("{0}: Spotted an enemy, '{1}'!", gameObject.name, targetInfo.transform.gameObject.name));
                }
            }
        }

        /// <summary>
        /// Splits visible actors by this actor's otherFactions standing toward each one's primary
        /// faction. A negative standing means enemy. Zero, positive or unlisted factions go to the
        /// friendlies. Actors with no LucidActor or no factions component are left out. An actor
        /// goes to index 0 if it is the running extreme when it is reached; otherwise it is
        /// appended.
        /// </summary>
        private void SortVisibleActors(List<LucidActor> visibleActors, List<LucidActor> enemiesList, List<LucidActor> friendliesList)
        {
            LucidActor[] actorsTempList = visibleActors.ToArray();

            // Tracking vars used for detecting which actor in cache lists is a target in
            // line with our most poorly or most highly regarded faction.
            Transform mostPoorlyLikedActor = null;
            // Both trackers start at 0, so only negative standings can become least liked and only
            // positive ones most regarded.
            float leastLikedFactionValue = 0f;
            Transform mostHighlyRegardedActor = null;
            float mostRegardedFactionValue = 0f;

            // Sort through our visible actor list and add visible actors to the enemies (poorlyLiked)
            // and friendlies (highlyRegarded) cache lists.
            for (int i = actorsTempList.Length - 1; i >= 0; i--)
            {
                bool isOurEnemy = false;

                LucidActor checkedActor = visibleActors[i].GetComponentInParent<LucidActor>();
                if (checkedActor && checkedActor.factions)
                {
                    ActorFaction visibleActorFaction = checkedActor.factions.primaryFaction;

                    // Looks up, by faction name, how this actor regards the seen actor's primary
                    // faction.
                    if (LucidFactions.Contains(actor.factions.otherFactions, visibleActorFaction.faction.name))
                    {
                        ActorFaction ourFaction = LucidFactions.GetFactionFromList(actor.factions.otherFactions, visibleActorFaction.faction.name);
                        if (ourFaction.value < 0)
                        {
                            isOurEnemy = true;

                            // Example, walking backward through the list: standings -2 then -5
                            // insert -2 at index 0, then -5 at index 0, giving [-5, -2]. The
                            // lowest standing always ends up first, and on a tie the first one
                            // reached stays there.
                            if (ourFaction.value < leastLikedFactionValue)
                            {
                                leastLikedFactionValue = ourFaction.value;
                                mostPoorlyLikedActor = checkedActor.transform;
                            }
                        }
                        else if (ourFaction.value > 0)
                        {
                            if (ourFaction.value > mostRegardedFactionValue)
                            {
                                mostRegardedFactionValue = ourFaction.value;
                                mostHighlyRegardedActor = checkedActor.transform;
                            }
                        }
                    }

                    LucidActor currentActor = visibleActors[i];
                    // Neutral and unlisted actors are not enemies, so they end up in the
                    // friendlies list.
                    if (isOurEnemy)
                    {
                        if (currentActor.transform == mostPoorlyLikedActor)
                        {
                            enemiesList.Insert(0, currentActor);
                        }
                        else
                        {
                            enemiesList.Add(currentActor);
                        }
                    }
                    else
                    {
                        if (currentActor.transform == mostHighlyRegardedActor)
                        {
                            friendliesList.Insert(0, currentActor);
                        }
                        else
                        {
                            friendliesList.Add(currentActor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A destroyed actor also counts as no target, because Unity's overloaded == treats it as
        /// null.
        /// </summary>
        public bool HasTarget()
        {
            return targetInfo.actor != null;
        }

        /// <summary>
        /// Unlike SetTarget, this overwrites any current target and starts no alert of its own, so
        /// alerts do not spread from ally to ally.
        /// </summary>
        void OnEventSetTarget(TargetInfo targetInfo)
        {
            actor.readinessState = LucidActor.ReadinessStates.Aggro;
            this.targetInfo = targetInfo;
        }

        /// <summary>
        /// Keeps the first target and does nothing while one is held. A missing transform falls
        /// back to the actor's own transform.
        /// </summary>
        public void SetTarget(TargetInfo targetInfo)
        {
            if (HasTarget())
                return;

            if (!targetInfo.transform)
                targetInfo.transform = targetInfo.actor.transform;

            this.targetInfo = targetInfo;
            actor.readinessState = LucidActor.ReadinessStates.Aggro;

            // Allies are alerted only when socialRange is positive.
            if (actor.socialRange > 0)
                StartCoroutine(AlertNearbyAlliesToTarget(targetInfo));
        }

        /// <summary>
        /// Drops a carried target first. An Idle actor keeps both its state and its targetInfo; any
        /// other state goes back to Alert with an empty target.
        /// </summary>
        public void ResetTarget()
        {
            if (targetIsPickedUp)
                ReleaseTarget();

            if (actor.readinessState == LucidActor.ReadinessStates.Idle)
                return;

            actor.readinessState = LucidActor.ReadinessStates.Alert;
            targetInfo = new TargetInfo();
        }

        /// <summary>
        /// Each call steers toward the target again, then either attacks or adjusts chase speed. It
        /// returns early while base layer 0 is in a state tagged Interact. It also returns early,
        /// clearing the target, when the target actor is gone or Dead.
        /// </summary>
        public void PersueAndAttack()
        {
            if (actor.animator.animator.GetCurrentAnimatorStateInfo(0).IsTag("Interact"))
                return;

            if (!targetInfo.actor || (targetInfo.actor.readinessState == LucidActor.ReadinessStates.Dead))
            {
                targetInfo = new TargetInfo();
                return;
            }

            if (recacheAbilitiesOnTick)
                CacheAbilities();

            // The destination is refreshed on every call, even when no ability turns out to be
            // ready below.
            actor.navigator.SetDestination(actor.navigator.GetNavMeshHeight(actor.activeTargetInfo.transform.position, float.MaxValue));

            // Get & set activeAbility
            ActorAbility combatRoll = GetNextAvailableAbility();
            // When every ability is cooling down, the actor keeps heading to the target but
            // neither attacks nor changes speed.
            if (!combatRoll)
                return;
            previousAbility = activeAbility;
            activeAbility = combatRoll;
            // The chosen ability's maximum range becomes the distance that decides whether to
            // attack.
            actor.interactDistance = activeAbility.range.max;

            float distance = Vector3.Distance(transform.position, actor.activeTargetInfo.transform.position);
            bool canSee = actor.sensors.HasLineOfSight(actor.activeTargetInfo.transform, actor.sensors.actorLayers);
            if (distance <= actor.interactDistance)
            {
                // Within 1.5 units the attack goes ahead even without line of sight. Example:
                // range max 3 with sight blocked; at distance 1.2 the actor attacks, but at 2.5 it
                // falls through to the speed check.
                if (canSee || distance < 1.5f)
                {
                    actor.navigator.speed = 0f;
                    // The AnimatorParameter returned by Execute is applied with 0.03 as Play's
                    // normalized start time for State entries.
                    actor.animator.SetAnimationParameter(activeAbility.Execute(actor, actor.activeTargetInfo.actor), 0.03f);

                    // Play attack sound
                    actor.audio.PlayRandomSoundFromList(actor.audio.attackSounds);
                    return;                
                }
            }
            // Out of range but visible leaves a moving actor's speed unchanged; a lost line of
            // sight, or a stop for an attack, forces run speed.
            if (!canSee || actor.navigator.speed == 0f)
            {
                actor.navigator.speed = actor.navigator.runSpeed;
            }
        }

        public void EventActorAttacked(DamageInfo damageInfo)
        {
            // Specific damageInfo passed to us that wasn't expected must mean we're
            // not the handler. Also, careful of reacting to not-initialized damageInfo structs!
            // (null reference when accessing...)
            if (damageInfo.targetHandler != actor.damageHandler || damageInfo == new DamageInfo())
                return;

            // Aggro                    Can't be aggro'd off self, causes null reference
            if (actor.combatant && !actor.combatant.HasTarget() && damageInfo.sourceActor)
            {
                TargetInfo t = new TargetInfo
                {
                    actor = damageInfo.sourceActor,
                    transform = damageInfo.sourceActor.transform
                };
                // SetTarget also alerts nearby allies when socialRange is positive.
                actor.combatant.SetTarget(t);
            }
        }

        /// <summary>
        /// Returns the first ability, in abilities order, whose cooldown is at or below 0, or null
        /// when there is none. useChance is not checked, so an earlier entry always wins when it is
        /// ready.
        /// </summary>
        public ActorAbility GetNextAvailableAbility()
        {
            foreach (CombatAbility combatAbility in abilities.ToArray())
            {
                if (combatAbility.ability.cooldown <= 0f)
                {
                    return combatAbility.ability;
                }
            }
            return null;
        }

        #endregion

        #region AI Animation Events
        /// <summary>
        /// Maps an effect origin to the matching anchor on the given actor. Source_Ground uses the
        /// actor's own transform, and an unmatched value returns null.
        /// </summary>
        public Transform EffectSourceToTransform(ActorAbility.EffectTransforms effectTransform, LucidActor actor)
        {
            switch (effectTransform)
            {
                case ActorAbility.EffectTransforms.Source_BodyCenter:
                    return actor.effectTargetPoints.root;
                case ActorAbility.EffectTransforms.Source_BodyUpper:
                    return actor.effectTargetPoints.upperBody;
                case ActorAbility.EffectTransforms.Source_FootLeft:
                    return actor.effectTargetPoints.leftFoot;
                case ActorAbility.EffectTransforms.Source_FootRight:
                    return actor.effectTargetPoints.rightFoot;
                case ActorAbility.EffectTransforms.Source_Ground:
                    return actor.transform;
                case ActorAbility.EffectTransforms.Source_Head:
                    return actor.effectTargetPoints.head;
                case ActorAbility.EffectTransforms.Source_Mainhand:
                    return actor.effectTargetPoints.mainHand;
                case ActorAbility.EffectTransforms.Source_Offhand:
                    return actor.effectTargetPoints.offHand;
            }
            return null;
        }

        /// <summary>
        /// Starts one SpawnAbilityEffect coroutine for each start effect of activeAbility, anchored
        /// at that effect's origin on this actor and using this GameObject's layer. activeAbility
        /// must already be set, which PersueAndAttack does when it picks an ability.
        /// </summary>
        public void AnimationEventAbilityStart()
        {
            for (int i = 0; i < activeAbility.startAbilityEffects.Count; i++)
            {
                ActorAbility.SpecialEffect effect = activeAbility.startAbilityEffects[i];
                StartCoroutine(
                    activeAbility.SpawnAbilityEffect(
                        effect,
                        EffectSourceToTransform(effect.effectTransform, actor),
                        gameObject.layer));
            }
        }

        /// <summary>
        /// Works the same way as AnimationEventAbilityStart, but spawns activeAbilityEffects.
        /// </summary>
        public void AnimationEventAbilityActivate()
        {
            for (int i = 0; i < activeAbility.activeAbilityEffects.Count; i++)
            {
                ActorAbility.SpecialEffect effect = activeAbility.activeAbilityEffects[i];
                StartCoroutine(
                    activeAbility.SpawnAbilityEffect(
                        effect,
                        EffectSourceToTransform(effect.effectTransform, actor),
                        gameObject.layer));
            }
        }

        /// <summary>
        /// Works the same way as AnimationEventAbilityStart, but spawns endAbilityEffects.
        /// </summary>
        public void AnimationEventAbilityEnd()
        {
            for (int i = 0; i < activeAbility.endAbilityEffects.Count; i++)
            {
                ActorAbility.SpecialEffect effect = activeAbility.endAbilityEffects[i];
                StartCoroutine(
                    activeAbility.SpawnAbilityEffect(
                        effect,
                        EffectSourceToTransform(effect.effectTransform, actor),
                        gameObject.layer));
            }
        }

        /// <summary>
        /// Starts a countdown of globalCooldownTime seconds on this combatant.
        /// </summary>
        public void TriggerGlobalCooldown()
        {
            StartCoroutine(ProcessGlobalCooldown());
        }

        /// <summary>
        /// Subtracts each frame's deltaTime and yields once per frame until the value reaches 0 or
        /// less, then clamps it to 0. Example: 1.0 s at 60 fps takes about 60 frames. Because it is
        /// a do-while, at least one frame passes even when the time is 0.
        /// </summary>
        private IEnumerator ProcessGlobalCooldown()
        {
            currentGlobalCooldown = globalCooldownTime;
            do
            {
                currentGlobalCooldown -= Time.deltaTime;
                yield return null;
            } while (currentGlobalCooldown > 0f);
            currentGlobalCooldown = 0f;
        }

        #endregion

        #region AI Passive Events

        /// <summary>
        /// Waits one frame, then finds non-trigger colliders on the sensors' actor layers within
        /// socialRange. It invokes eventSetTarget on each actor there whose primary faction matches
        /// this one, which includes this actor if its own collider is found.
        /// </summary>
        public IEnumerator AlertNearbyAlliesToTarget(TargetInfo targetInfo)
        {
            yield return null;
            
            // Stops if the actor or its sensors were destroyed during the one-frame wait.
            if (!actor || !actor.sensors)
                yield break;


            foreach (Collider col in Physics.OverlapSphere(transform.position, actor.socialRange, actor.sensors.actorLayers, QueryTriggerInteraction.Ignore))
            {
                LucidActor a = col.transform.GetComponent<LucidActor>();
                if (a && a.factions.primaryFaction.faction == actor.factions.primaryFaction.faction)
                {
                    a.combatant.eventSetTarget.Invoke(targetInfo);
                }
            }
        }

        #endregion

        #region Interactions/Special events

        /// <summary>
        /// Parents the current target to a hand anchor: 1 is the offhand and 2 the main hand. Any
        /// other value leaves no parent, so the target lands at the world origin. Player targets
        /// lose their NavMeshObstacle and CharacterController; other targets lose their
        /// NavMeshAgent and LucidNavigator. ReleaseTarget turns these back on.
        /// </summary>
        public void PickUpTarget(int mountPoint)
        {
            if (targetInfo.transform.root.GetComponent<LucidActor>().isPlayerCharacter)
            {
                targetInfo.transform.gameObject.GetComponent<NavMeshObstacle>().enabled = false;
                targetInfo.transform.gameObject.GetComponent<CharacterController>().enabled = false;
            }
            else
            {
                targetInfo.transform.gameObject.GetComponent<NavMeshAgent>().enabled = false;
                targetInfo.transform.gameObject.GetComponent<LucidNavigator>().enabled = false;
            }
            Transform parent = null;
            switch (mountPoint)
            {
                case 1: /*Offhand*/
                    parent = actor.effectTargetPoints.offHand;
                    break;
                case 2: /*Mainhand */
                    parent = actor.effectTargetPoints.mainHand;
                    break;
            }
            targetInfo.transform.parent = parent;
            // Zeroing local position and rotation snaps the target onto the anchor.
            targetInfo.transform.localPosition = Vector3.zero;
            targetInfo.transform.localRotation = Quaternion.identity;

            targetIsPickedUp = true;
        }

        /// <summary>
        /// Unparents the target and turns back on the components PickUpTarget disabled, choosing
        /// them by the same player-character check.
        /// </summary>
        public void ReleaseTarget()
        {
            if (!targetInfo.transform) // Catch the edge case that the target is a poltergeist and has silently been destroyed...
                return;

            // With no parent, the target stays at the world position it was carried to.
            targetInfo.transform.parent = null;
            targetIsPickedUp = false;

            if (targetInfo.transform.root.GetComponent<LucidActor>().isPlayerCharacter)
            {
                targetInfo.transform.gameObject.GetComponent<CharacterController>().enabled = true;
                targetInfo.actor.damageHandler.gameObject.GetComponent<NavMeshObstacle>().enabled = true;
            }
            else
            {
                targetInfo.transform.gameObject.GetComponent<NavMeshAgent>().enabled = true;
                targetInfo.transform.gameObject.GetComponent<LucidNavigator>().enabled = true;
            }
        }
        #endregion
    }
}
