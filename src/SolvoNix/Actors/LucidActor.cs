/*
 * Controls one game character, either the player or an NPC, and ties its sibling components
 * together. Awake collects the components and subscribes to global game and actor events, and
 * OnDestroy unsubscribes them. OnEnable resolves the distance limits, and Start clones the
 * character data and, for NPCs only, scales it by difficulty. For NPCs, a Tick coroutine picks a
 * target after each random reaction delay, while Update tracks distances, renderer visibility,
 * movement speed and animation. These paths share activeTargetInfo: Tick writes it, Update reads
 * it, and kill and level events clear it. Death handling disables an NPC's body or queues the
 * player's respawn.
 */
using SolvoNix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SolvoNix.Actors
{
    public class LucidActor : MonoBehaviour
    {
        /// <summary>
        /// Per-step amounts for the energy and mana coroutines below. Each matching tick field is
        /// the wait in seconds between steps.
        /// </summary>
        [HideInInspector] public int energyDrain = 1;
        [HideInInspector] public float energyDrainTick = 0.5f;
        [HideInInspector] public int energyReharge = 1;
        [HideInInspector] public float energyRehargeTick = 1f;
        [HideInInspector] public int manaRecharge = 1;
        [HideInInspector] public float manaRechargeTick = 1f;

        public bool debugLog = false;
        /// <summary>
        /// When set, Start detaches the actor from its parent so that it sits at the scene root.
        /// </summary>
        [HideInInspector] public bool moveToRoot = true;
        [HideInInspector][Tooltip("Use the name of the ActorCharacterData instead of the prefab GameObject name.")] public bool useActorDataName = true;
        /// <summary>
        /// OnEnable replaces -1 with the main camera's far clip plane, so -1 with a far plane of
        /// 1000 becomes 1000. With no main camera the value stays -1. Update still processes states
        /// then through its negative check, but the distance tests in isActive and Tick never pass.
        /// </summary>
        [HideInInspector][Range(-1f, 500f)][Tooltip("Maximum distance from the Player to be active. (Lower value to increase performance)\n\rSet to -1 to use the Main Camera distance.")] public float maxActiveDistance = -1f;
        [HideInInspector][Range(-1f, 500f)][Tooltip("Maximum distance from the Player to render meshes. (Lower value to increase performance)\n\rSet to -1 to use the Main Camera distance.")] public float maxRenderDistance = -1f;
        /// <summary>
        /// Used twice: as the DestroyOnTimer delay for a dead NPC and as the wait before a player
        /// respawns.
        /// </summary>
        [HideInInspector] public float removeTime = 30f;
        [HideInInspector] public float transitionTime = 5f;
        /// <summary>
        /// Dead stops both Update and Tick for NPCs. Tick acts on Aggro and Alert and does nothing
        /// for Distracted.
        /// </summary>
        [HideInInspector] public ReadinessStates readinessState = ReadinessStates.Alert;
        [HideInInspector] public ActionStates actionState = ActionStates.Idle;
        /// <summary>
        /// Tick waits a random time between min and max before each decision, so the default waits
        /// between 0.2 and 0.335 seconds.
        /// </summary>
        [HideInInspector][MinMaxFloatRange(0.001f, 5f)] public RangedFloat reactionTime = new RangedFloat(0.2f, 0.335f);
        /// <summary>
        /// Distance at which SetCharacterActionStates switches from Roaming to Interacting.
        /// </summary>
        [HideInInspector][Range(0.1f, 15f)] public float interactDistance = 1.5f;
        [HideInInspector][Range(0, 360)] public float interactAngle = 2.5f;
        [HideInInspector][Range(0, 100)] public int socialRange = 10;

        [HideInInspector] public bool isPlayerCharacter = false;
        [HideInInspector][Tooltip("Invoke New Level Event on Start")] public bool invokeNewLevelEventOnStart = false;
        /// <summary>
        /// The source data asset. Start works on a clone of it held in character, so difficulty
        /// scaling and runtime changes leave the asset itself unchanged.
        /// </summary>
        [HideInInspector] public ActorCharacterData characterDefinition;
        [HideInInspector] public ActorCharacterData character;
        [HideInInspector] public bool isInvincible = false;
        [HideInInspector] public List<EffectStateDefinition> effectStates;
        [HideInInspector] public EffectTargetPoints effectTargetPoints;
        /// <summary>
        /// The current target. Tick sets it from the combatant or the navigator, Update measures
        /// the distance to it, and deaths, kills and ResetTargets clear it to default.
        /// </summary>
        [HideInInspector] public TargetInfo activeTargetInfo;

        /// <summary>
        /// True while the Tick coroutine is running. Update checks it to decide whether to start a
        /// new Tick.
        /// </summary>
        public bool isTicking { get; protected set; }
        public int instanceID { get; protected set; }

        public float distanceToLocalPlayer { get; protected set; }
        public float distanceToActiveTarget { get; protected set; }

        public Rigidbody rigidBody { get; protected set; }
        public PlayerController playerController { get; protected set; }
        public LucidAnimator animator { get; protected set; }
        public LucidAudio audio { get; protected set; }
        public LucidCombatant combatant { get; protected set; }
        public LucidDamageHandler damageHandler { get; protected set; }
        public LucidFactions factions { get; protected set; }
        public LucidNavigator navigator { get; protected set; }
        public LucidSensors sensors { get; protected set; }

        /// <summary>
        /// False whenever maxActiveDistance is still -1, because a distance is never negative.
        /// </summary>
        public bool isActive { get { return distanceToLocalPlayer < maxActiveDistance; } }
        public bool shouldRender { get { return distanceToLocalPlayer < maxRenderDistance; } }
        public I_Damagable[] attackables { get; protected set; }

        private SkinnedMeshRenderer[] skinnedMeshRenderers;
        private CharacterStatMeter hudVitalityBar;
        private bool drainEnergy = false;
        private bool drainMana = false;
        private Transform localPlayer;

        /// <summary>
        /// Runs before Start: it names the object, caches the sibling components and subscribes to
        /// events. NPCs fetch their combatant, navigator and sensors here, and these stay null for
        /// the player.
        /// </summary>
        private void Awake()
        {
            instanceID = gameObject.GetInstanceID();

            if (characterDefinition)
            {
                // Example: a prefab clone named "Goblin(Clone)" with useActorDataName off and id
                // 12345 becomes "Goblin (id:12345)".
                gameObject.name = string.Format("{0} (id:{1})", useActorDataName ? characterDefinition.name : gameObject.name.Replace("(Clone)", ""), instanceID);
            }

            foreach (var info in typeof(EffectTargetPoints).GetFields(System.Reflection.BindingFlags.Public))
            {
                if (info == null)
                {
                    return;
                }
            }

            rigidBody = GetComponent<Rigidbody>();
            animator = GetComponent<LucidAnimator>();
            audio = GetComponent<LucidAudio>();
            damageHandler = GetComponent<LucidDamageHandler>();
            factions = GetComponent<LucidFactions>();

            if (!isPlayerCharacter)
            {
                combatant = GetComponent<LucidCombatant>();
                navigator = GetComponent<LucidNavigator>();
                sensors = GetComponent<LucidSensors>();
            }
            else
            {
                // The player registers itself with the player manager when one exists. The
                // null-conditional call skips this when there is none.
                LocalGame.playerManager?.SetPlayerActor(this);
            }

            // Any effect point left unassigned falls back to the actor's own transform, so effects
            // always have a position to use.
            if (!effectTargetPoints.head)
            {
                effectTargetPoints.head = transform;
            }
            if (!effectTargetPoints.mainHand)
            {
                effectTargetPoints.mainHand = transform;
            }
            if (!effectTargetPoints.offHand)
            {
                effectTargetPoints.offHand = transform;
            }
            if (!effectTargetPoints.upperBody)
            {
                effectTargetPoints.upperBody = transform;
            }
            if (!effectTargetPoints.root)
            {
                effectTargetPoints.root = transform;
            }
            if (!effectTargetPoints.leftFoot)
            {
                effectTargetPoints.leftFoot = transform;
            }
            if (!effectTargetPoints.rightFoot)
            {
                effectTargetPoints.rightFoot = transform;
            }

            attackables = GetComponents<I_Damagable>();
            skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();

            // Every listener added here is removed in OnDestroy. Add or remove them in pairs, or a
            // destroyed actor will keep receiving broadcasts.
            GameEvents.eventReachLevelEndGoal.AddListener(OnPlayerCompleteLevel);
            GameEvents.eventStartNewLevel.AddListener(OnStartNewLevel);
            GameEvents.eventPlayerScoreIncrease.AddListener(OnPlayerScoreIncrease);

            ActorEvents.eventDamageDealt.AddListener(OnDamageDealt);
            ActorEvents.eventActorKilled.AddListener(OnActorKilled);
        }

        private void OnEnable()
        {
            // The player is looked up again on every enable. If no object has the "Player" tag,
            // localPlayer keeps its earlier value and distanceToLocalPlayer stops updating.
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (player)
            {
                localPlayer = player.transform;
            }

            if(Camera.main)
            {
                // The resolved value replaces the field, so later enables keep it instead of
                // reading the camera again.
                maxActiveDistance = maxActiveDistance > -1 ? maxActiveDistance : Camera.main.farClipPlane;
                maxRenderDistance = maxRenderDistance > -1 ? maxRenderDistance : Camera.main.farClipPlane;
            }
        }

        private void OnDisable()
        {
            // StopCoroutine with a string only stops coroutines started by that same name. This is
            // why Tick is always started with the string "Tick".
            StopCoroutine("Tick");
            isTicking = false;
        }

        private void OnDestroy()
        {
            // Cancels the pending EnableNavMeshAgent call so it cannot run on a destroyed actor.
            StopAllCoroutines();
            CancelInvoke();

            GameEvents.eventReachLevelEndGoal.RemoveListener(OnPlayerCompleteLevel);
            GameEvents.eventStartNewLevel.RemoveListener(OnStartNewLevel);
            GameEvents.eventPlayerScoreIncrease.RemoveListener(OnPlayerScoreIncrease);

            ActorEvents.eventDamageDealt.RemoveListener(OnDamageDealt);
            ActorEvents.eventActorKilled.RemoveListener(OnActorKilled);
        }

        private void Start()
        {
            if(moveToRoot)
            {
                transform.parent = null;
            }

            // NPC path. The scaling below multiplies the clone, not the asset. For example,
            // maxHealth 100 at difficulty 1.5 becomes 150, and health is refilled to that new
            // maximum.
            if (characterDefinition != null && !isPlayerCharacter)
            {
                InstantiateCharacter(characterDefinition);

                character.maxHealth = (int)(character.maxHealth * GameDifficulty.modifiedDifficulty);
                character.health = character.maxHealth;
                character.maxEnergy = (int)(character.maxEnergy * GameDifficulty.modifiedDifficulty);
                character.energy = character.maxEnergy;
                character.maxMana = (int)(character.maxMana * GameDifficulty.modifiedDifficulty);
                character.mana = character.maxMana;
                character.criticalChance *= GameDifficulty.modifiedDifficulty;
                character.defense *= GameDifficulty.modifiedDifficulty;
                // The product is truncated: experience 50 at difficulty 0.25 gives 12.
                character.experience = (int)(character.experience * GameDifficulty.modifiedDifficulty);
                character.resistance *= GameDifficulty.modifiedDifficulty;

                ActorEvents.eventRegisterNPC.Invoke(this);

                // NPCs start with the object carrying a PlayerController as their target.
                activeTargetInfo.actor = FindObjectOfType<PlayerController>().GetComponent<LucidActor>();
                activeTargetInfo.transform = activeTargetInfo.actor.transform;
            }
            else if (isPlayerCharacter)
            {
                // The load event fires before the definition is cloned, and the register event
                // fires after it, so registered listeners see a populated character.
                ActorEvents.eventLoadCharacterData.Invoke(this);
                InstantiateCharacter(characterDefinition);
                ActorEvents.eventRegisterPlayer.Invoke(this);

                if (invokeNewLevelEventOnStart)
                {
                    // The player announces the first level with its own level number.
                    // OnStartNewLevel then destroys every NPC listening at that moment.
                    GameEvents.eventStartNewLevel.Invoke(character.level);
                }
            }

            if (!isPlayerCharacter)
            {
                // The name-based Invoke delays the nav mesh agent by one second. Renaming
                // EnableNavMeshAgent would silently break this call.
                Invoke("EnableNavMeshAgent", 1f);
                StartCoroutine("Tick");
            }
        }

        private void Update()
        {
            // Players take none of the NPC path below: no Tick, no distance tracking and no
            // renderer culling.
            if (isPlayerCharacter)
            {
                PollPlayerInput();
                return;
            }

            if (readinessState == ReadinessStates.Dead)
            {
                return;
            }

            // Tick clears isTicking after its loop exits on death, and OnDisable when it stops the
            // loop, so this restarts the loop once the actor is no longer Dead or is enabled again.
            if (!isTicking)
            {
                StartCoroutine("Tick");
            }

            UpdateLocalPlayerDistance();

            // float.MaxValue without a target keeps every distance comparison against
            // interactDistance false.
            distanceToActiveTarget = activeTargetInfo.transform != null ? Vector3.Distance(transform.position, activeTargetInfo.transform.position) : float.MaxValue;

            // Renderers are switched on and off each frame by distance. A maxRenderDistance left
            // at -1 hides them all.
            for (int i = 0; i < skinnedMeshRenderers.Length; ++i)
            {
                if (distanceToLocalPlayer < maxRenderDistance)
                {
                    skinnedMeshRenderers[i].enabled = true;
                }
                else
                {
                    skinnedMeshRenderers[i].enabled = false;
                }
            }

            if(distanceToLocalPlayer < maxActiveDistance || maxActiveDistance < 0)
            {
                // Order matters: ProcessActorStates reads the actionState that
                // SetCharacterActionStates has just computed.
                SetCharacterActionStates();
                ProcessActorStates();
            }
        }

        /// <summary>
        /// Instantiate copies the data object, and the copy gets a back-reference to this actor.
        /// </summary>
        protected void InstantiateCharacter(ActorCharacterData actorDefinition)
        {
            character = Instantiate(actorDefinition);
            character.actor = this;
        }

        /// <summary>
        /// NPC decision loop. It waits for the components, sleeps a random reaction time, picks a
        /// target, and then acts on readinessState. It ends only when the actor is Dead. Stopping
        /// it from outside leaves isTicking as it was.
        /// </summary>
        IEnumerator Tick()
        {
            isTicking = true;

            // Yields each frame until a combatant exists. Without one, the loop never proceeds.
            while(!combatant) { yield return null; }
            while (readinessState != ReadinessStates.Dead)
            {
                while (!combatant || !animator || !navigator) { yield return null; }

                yield return new WaitForSeconds(Random.Range(reactionTime.min, reactionTime.max));

                // Checked again because the actor may have died during the wait.
                if (readinessState == ReadinessStates.Dead)
                    break;

                if(distanceToLocalPlayer < maxActiveDistance)
                {
                    // An empty autoTargetTag means targets are found by scanning. Otherwise the
                    // actor on the object tagged autoTargetTag is targeted, once there is one.
                    if (string.IsNullOrEmpty(combatant?.autoTargetTag))
                    {
                        combatant?.ScanForVisibleActors();
                    }
                    else
                    {
                        if (!combatant?.targetInfo.actor)
                        {
                            var player = GameObject.FindGameObjectWithTag(combatant.autoTargetTag)?.GetComponent<LucidActor>();
                            if (player)
                                combatant?.SetTarget(new TargetInfo { actor = player, transform = player.transform });
                        }
                    }

                    // Target priority: the combatant's target first, which also alerts nearby
                    // allies. Next comes the navigator's target, which may have no actor.
                    // Otherwise the target is cleared.
                    if (combatant?.targetInfo.actor)
                    {
                        activeTargetInfo = combatant.targetInfo;
                        combatant?.AlertNearbyAlliesToTarget(combatant.targetInfo);
                    }
                    else if (navigator.targetInfo.transform)
                    {
                        activeTargetInfo = navigator.targetInfo;
                    }
                    else
                    {
                        activeTargetInfo = default;
                    }

                    if (HaveActiveTarget())
                    {
                        switch (readinessState)
                        {
                            case ReadinessStates.Distracted:
                                break;
                            case ReadinessStates.Aggro:
                                combatant?.PersueAndAttack();
                                break;
                            case ReadinessStates.Alert:
                                // The destination is reset only when the target has moved off the
                                // current destination, so the agent's path is not rebuilt on every
                                // tick.
                                if (activeTargetInfo.transform && activeTargetInfo.transform.position != navigator.navMeshAgent.destination)
                                {
                                    navigator.SetDestination(activeTargetInfo.transform.position);
                                }
                                break;
                        }
                    }
                }
            }

            isTicking = false;
        }

        /// <summary>
        /// Priority order. Example with interactDistance 1.5: a target at 1.2 gives Interacting,
        /// and a target at 4 gives Roaming while layer 0 is in a state tagged "Locomotion". A
        /// missing animator, or the "Spawn" state, wins over both.
        /// </summary>
        private void SetCharacterActionStates()
        {
            if(!animator || !animator.animator || animator.IsCurrentStateName("Spawn", 0))
            {
                actionState = ActionStates.Spawning;
                return;
            }

            if (activeTargetInfo.transform && distanceToActiveTarget < interactDistance)
            {
                actionState = ActionStates.Interacting;
                return;
            }

            if (animator.IsCurrentStateTag("Locomotion", 0) && activeTargetInfo.transform && distanceToActiveTarget >= interactDistance)
            {
                actionState = ActionStates.Roaming;
            }
            else
            {
                actionState = ActionStates.Idle;
            }
        }

        private void ProcessActorStates()
        {
            // Without a target, this returns before any speed is written, so the navigator keeps
            // its last speed.
            if(!activeTargetInfo.transform)
            {
                return;
            }

            float moveSpeed = 0f;

            if (readinessState != ReadinessStates.Dead && actionState != ActionStates.Spawning && actionState != ActionStates.Idle)
            {
                if (actionState == ActionStates.Interacting)
                {
                    // Reaching a target that is already dead drops it so Tick can choose a new
                    // one. The early return skips the speed update for this frame.
                    if (activeTargetInfo.actor && activeTargetInfo.actor.readinessState == ReadinessStates.Dead)
                    {
                        activeTargetInfo = default;
                        return;
                    }
                    
                    moveSpeed = 0;
                }
                else if (actionState == ActionStates.Roaming)
                {
                    navigator?.MatchNavMeshStoppingDistanceToInteractDistance();

                    if (readinessState == ReadinessStates.Alert)
                    {
                        moveSpeed = navigator != null ? navigator.walkSpeed : 0f;
                    }
                    else if (readinessState == ReadinessStates.Aggro)
                    {
                        // Aggro runs unless layer 0 is in a state tagged "Interact", in which case
                        // speed is 0.
                        moveSpeed = !animator.IsCurrentStateTag("Interact", 0) ? navigator != null ? navigator.runSpeed : 0f : 0;
                    }

                    // Compared before navigator.speed is assigned below, so animation triggers
                    // fire only when the speed actually changes, not every frame.
                    if (navigator && navigator.speed != moveSpeed)
                    {
                        // triggers animations
                        if (animator.idleTriggers.Count > 0 && moveSpeed < 0.1f)
                        {
                            animator.ProcessAnimatorParameterList(animator.idleTriggers, 0.335f);
                        }
                        else if (animator.roamTriggers.Count > 0 && moveSpeed > 0.1f && moveSpeed < navigator.walkSpeed)
                        {
                            animator.ProcessAnimatorParameterList(animator.roamTriggers, 0.335f);
                        }
                        else if (animator.chaseTriggers.Count > 0 && moveSpeed >= navigator.runSpeed)
                        {
                            animator.ProcessAnimatorParameterList(animator.chaseTriggers, 0.335f);
                        }
                    }
                }

                if (navigator)
                {
                    navigator.UpdateDirection();
                    navigator.speed = moveSpeed;
                    // Turning scales with movement, so a stopped actor does not rotate. For
                    // example, turnSpeed 120 at speed 5 gives 600.
                    navigator.angularSpeed = navigator.turnSpeed * moveSpeed;
                }

                animator.SetFloat("Speed", moveSpeed);
            }
        }

        IEnumerator ProcessCharacterInteraction()
        {
            yield return null;
        }

        void PollPlayerInput()
        {
            if (isPlayerCharacter)
            {
                if (readinessState == ReadinessStates.Dead) 
                { 
                    return; 
                }
            }
        }

        private void OnPlayerScoreIncrease(int value)
        {
            if(character)
            {
                character.score += value;
            }
        }

        /// <summary>
        /// NPCs freeze when the level goal is reached. isTicking is not cleared here, so Update
        /// does not restart the loop.
        /// </summary>
        private void OnPlayerCompleteLevel()
        {
            if (!isPlayerCharacter)
            {
                StopCoroutine("Tick");
                navigator.speed = 0f;
            }
        }

        private void UpdateLocalPlayerDistance()
        {
            if (!localPlayer)
            {
                return;
            }

            float distance = Vector3.Distance(transform.position, localPlayer.transform.position);

            if (distance != distanceToLocalPlayer)
            {
                distanceToLocalPlayer = distance;
            }
        }

        IEnumerator DrainEnergy()
        {
            while (drainEnergy)
            {
                // The player's drain is scaled by difficulty and then truncated. For example, 1 at
                // difficulty 2.5 gives 2, and 1 at 0.5 gives 0. NPCs drain the raw amount.
                character.ApplyEnergy(-(int)(isPlayerCharacter ? energyDrain * GameDifficulty.modifiedDifficulty : energyDrain));
                yield return new WaitForSeconds(energyDrainTick);
            }
        }

        IEnumerator ChargeEnergy()
        {
            // Refills one step per tick until energy equals its maximum or draining starts again.
            while (!drainEnergy && character.energy != character.maxEnergy)
            {
                character.ApplyEnergy(energyReharge);
                yield return new WaitForSeconds(energyRehargeTick);
            }
        }

        IEnumerator ChargeMana()
        {
            while (!drainMana && character.mana != character.maxMana)
            {
                character.ApplyMana(manaRecharge);
                yield return new WaitForSeconds(manaRechargeTick);
            }
        }

        /// <summary>
        /// Every non-player actor destroys itself when a new level starts, and only the player
        /// carries over.
        /// </summary>
        private void OnStartNewLevel(int nextLevelNumber)
        {
            if (!isPlayerCharacter)
            {
                Destroy(gameObject);
            }
        }

        protected void OnDamageDealt(DamageInfo damageInfo)
        {
            // The damage event is broadcast to all actors, and each actor keeps only the hits
            // aimed at its own damage handler.
            if (readinessState == ReadinessStates.Dead || damageInfo.targetHandler != damageHandler)
            {
                return;
            }

            if (!isPlayerCharacter)
            {
                combatant?.EventActorAttacked(damageInfo);
            }
        }

        void Taunt()
        {
            animator.ProcessAnimatorParameterList(animator.tauntTriggers, animator.tauntAnimBlendValue);
        }

        /// <summary>
        /// Each actor hears every death. An NPC bystander drops a victim that was its target and
        /// taunts with a probability of 0.8. A player bystander returns at the next check. The
        /// victim itself goes through the death handling below.
        /// </summary>
        public void OnActorKilled(LucidActor victim, LucidActor killer)
        {
            if (readinessState == ReadinessStates.Dead)
            {
                return;
            }

            if (victim != this && !isPlayerCharacter)
            {
                if (victim == activeTargetInfo.actor)
                {
                    activeTargetInfo = default;
                    if (Random.value < 0.8f)
                    {
                        Taunt();
                    }
                }

                return;
            }

            if (victim != this) { return; }

            if(victim == this && !isPlayerCharacter && killer && killer.isPlayerCharacter)
            {
                // Score is awarded only when an NPC is killed by the player. The amount is the
                // experience value that Start already scaled by difficulty.
                GameEvents.eventPlayerScoreIncrease.Invoke(victim.character.experience);
            }

            // Set first, so later broadcasts and this actor's own Update and Tick treat it as dead
            // at once.
            readinessState = ReadinessStates.Dead;

            // Die
            if (!isPlayerCharacter)
            {
                ResetTargets();
                readinessState = ReadinessStates.Dead;
                GetComponent<Rigidbody>().isKinematic = true;
                // Both own and child colliders are turned off so the body no longer blocks or
                // receives hits.
                DisableColliders(GetComponents<Collider>());
                DisableColliders(GetComponentsInChildren<Collider>());

                if(navigator)
                {
                    navigator.navMeshAgent.enabled = false;
                }

                // The corpse is handed to a DestroyOnTimer that uses removeTime as its delay and
                // transitionTime for its transition.
                DestroyOnTimer effector = gameObject.AddComponent<DestroyOnTimer>();
                effector.delayTime = removeTime;
                effector.transitionVector = new Vector3(0f, -2f, 0f);
                effector.transitionTime = transitionTime;

                FadeEmissions();
            }

            if (animator)
            {
                if (animator.deathTriggers?.Count > 0)
                {
                    animator?.ProcessAnimatorParameterList(animator.deathTriggers, animator.dieAnimBlendValue);
                }
            }

            if (audio)
            {
                if (audio.deathSounds?.clips.Count > 0)
                {
                    audio?.PlayRandomSoundFromList(audio.deathSounds, true);
                }
            }

            if (isPlayerCharacter)
            {
                GameEvents.eventPlayerKilled.Invoke();

                // Lives are decremented only when the respawn runs. With extraLives 1, the player
                // respawns and drops to 0, and the next death ends the game.
                if (character.extraLives == 0)
                {
                    GameEvents.eventGameOver.Invoke();
                }
                else
                {
                    StartCoroutine(QueuePlayerRespawn(removeTime));
                }
            }
        }

        /// <summary>
        /// Disables control, waits, spends a life, triggers the "Respawn" animation, waits one more
        /// frame, then applies large energy, health and mana amounts. It resets the states and
        /// velocities and finally raises the respawn event with the object's instance id. Control
        /// is not re-enabled in this method.
        /// </summary>
        IEnumerator QueuePlayerRespawn(float delay = 0f)
        {
            ActorEvents.eventDisablePlayerControl.Invoke();

            yield return new WaitForSeconds(delay);

            --character.extraLives;

            if (animator)
            {
                animator.animator.SetTrigger("Respawn");
            }

            yield return null;

            character.ApplyEnergy(999999);
            character.ApplyHealth(999999);
            character.ApplyMana(999999);

            actionState = ActionStates.Idle;
            readinessState = ReadinessStates.Alert;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GameEvents.eventLocalPlayerRespawn.Invoke(gameObject.GetInstanceID());
        }

        void FadeEmissions()
        {
            EmissionFader[] effectors = GetComponentsInChildren<EmissionFader>();

            foreach (EmissionFader effector in effectors)
            {
                effector.TriggerFade();
            }
        }

        /// <summary>
        /// Turns off each collider in the array, and an empty array changes nothing.
        /// </summary>
        void DisableColliders(Collider[] colliders)
        {
            if (colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; ++i)
                {
                    colliders[i].enabled = false;
                }
            }
        }

        private bool HaveActiveTarget()
        {
            // Only the transform is checked, so a navigator target with no actor still counts as a
            // target.
            return activeTargetInfo.transform != null;
        }

        private bool HasEffectState(EffectStateDefinition stateToCheck)
        {
            if (effectStates.Contains(stateToCheck))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True if any listed state is present, and false for an empty list.
        /// </summary>
        private bool HasEffectStates(List<EffectStateDefinition> statesToCheck)
        {
            for (int i = 0; i < statesToCheck.Count; ++i)
            {
                if (effectStates.Contains(statesToCheck[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public float AngleToActiveTarget()
        {
            // Without a target this returns 0 and never reaches the navigator.
            if (!activeTargetInfo.transform) { return 0f; }

            return navigator.AngleToTarget(activeTargetInfo.transform);
        }

        public void ResetTargets()
        {
            combatant?.ResetTarget();
            navigator?.ResetTarget();
            activeTargetInfo = default;
        }

        public void EnableNavMeshAgent()
        {
            if (!navigator || !navigator.navMeshAgent) { return; }

            navigator.navMeshAgent.enabled = true;
        }

        public void DisableNavMeshAgent()
        {
            // Also makes the rigidbody kinematic, unlike EnableNavMeshAgent, which only enables
            // the agent.
            rigidBody.isKinematic = true;
            navigator.navMeshAgent.enabled = false;
        }

        /// <summary>
        /// Clears every target and restarts in Spawning, so SetCharacterActionStates decides the
        /// real action state on the next frame. NPCs also pass 2 to the combatant's
        /// QueueVisualScanning.
        /// </summary>
        public void Respawn()
        {
            ResetTargets();
            readinessState = ReadinessStates.Alert;
            actionState = ActionStates.Spawning;

            if (!isPlayerCharacter)
            {
                combatant?.QueueVisualScanning(2f);
            }
        }

        public bool IsLayerInMask(int layer, LayerMask layerMask)
        {
            // Bit test: layer 8 gives 1 << 8 = 256, so a mask containing that bit returns true.
            if (((1 << layer) & layerMask) != 0)
            {
                return true;
            }

            return false;
        }

        [System.Serializable]
        public struct EffectTargetPoints
        {
            public Transform head;
            public Transform mainHand;
            public Transform offHand;
            public Transform upperBody;
            public Transform root;
            public Transform leftFoot;
            public Transform rightFoot;
        }

        public enum ReadinessStates
        {
            /// <summary>
            /// Dead is the first member, so default(ReadinessStates) is Dead. The field above
            /// therefore sets Alert explicitly.
            /// </summary>
            Dead,
            Distracted,
            Alert,
            Aggro,
            NotReady,
            Inactive,
            Idle
        }

        public enum ActionStates
        {
            Spawning,
            Idle,
            Roaming,
            Interacting
        }
    }
}
