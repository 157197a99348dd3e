/*
 * Finds enemies inside a trigger volume, marks the nearest with a colored reticle, and locks it
 * when the player presses the button whose number matches the color. Trigger events come from the
 * shared GameEvents enter, stay and exit events and are filtered by which of this object's two
 * triggers fired. The volume fills the candidate list targetsPool, and the bite trigger fills
 * attackPool. Each Update reads the buttons first, then runs a timed window that either locks the
 * current target into targetPool or drops it and picks the next nearest.
 */
using SolvoNix.Actors;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script will auto-target enemies and move to the "AutoTargetSource" object.
/// </summary>
public class AutoTarget : MonoBehaviour
{
    #region Public Members
    /// <summary>
    /// The color index comes from Random.Range(1, Length), so with three entries only indices 1 and
    /// 2 are used, and a button must match that index.
    /// </summary>
    public Color[] reticleColors = new Color[3];

    [Header("Targeting Volume")]
    public Transform volumeSource;
    public Collider volumeTrigger;
    public CollisionForwarder volumeForwarder;

    [Header("Bite Trigger")]
    public Collider attackTrigger;
    public CollisionForwarder attackForwarder;

    [Header("Targeting Reticle")]
    public bool useTargetingReticle = false;
    /// <summary>
    /// When true, a target whose window runs out stays as nearestTarget instead of being dropped
    /// from targetsPool.
    /// </summary>
    public bool onlyTargetNearest = false;
    public bool requireLineOfSight = false;
    public LayerMask layerMask;
    public GameObject targetReticlePrefab;
    public Vector3 positionOffset;
    public Vector3 rotationOffset;
    /// <summary>
    /// Actors whose characterDefinition is listed here are reparented to the bite trigger and made
    /// kinematic when they enter it.
    /// </summary>
    public List<ActorCharacterData> dragActors;

    /// <summary>
    /// Seconds each reticle window lasts before the current target is dropped and a new one is
    /// picked.
    /// </summary>
    public float targetWindowTime = 0.335f;

    public GameObject targetReticle { get; protected set; }

    [Header("Targets")]
    [Range(1,10)]
    public int maxTargetPoolCount = 3;

    /// <summary>
    /// attackPool holds actors in the bite trigger with the newest first, and targetPool holds
    /// actors locked by a matching press.
    /// </summary>
    public List<LucidActor> attackPool = new List<LucidActor>();
    public List<LucidActor> targetPool = new List<LucidActor>();

    //This is a pool of all targets in range
    public List<LucidActor> targetsPool = new List<LucidActor>();
    #endregion

    #region Privates
    private Camera mainCamera;
    private LucidActor nearestTarget;
    private LucidActor lastTarget;
    private Vector3 currentNearest;
    private Vector3 nextPosition;
    private Vector3 workVector;
    private float currentReticleTime;
    /// <summary>
    /// -1 means no button this frame, and 1 to 3 is the button pressed, which is compared with
    /// currentColorIndex.
    /// </summary>
    private int lastButtonIndex = -1;
    private int currentColorIndex;
    #endregion
    #region Monobehavior
    void Awake()//set the initial state
    {
        mainCamera = Camera.main;
        // Overwrites the inspector value, so an AutoTargetSource must exist on this object or a
        // child.
        volumeSource = GetComponentInChildren<AutoTargetSource>().transform;
        volumeTrigger.isTrigger = true;
        attackTrigger.isTrigger = true;
    }

    void OnEnable()
    {
        // These events are shared by all triggers, so each handler compares the reporting trigger
        // with volumeTrigger or attackTrigger.
        GameEvents.eventTriggerEnter.AddListener(ObjectEnterTrigger);
        GameEvents.eventTriggerStay.AddListener(ObjectInTrigger);
        GameEvents.eventTriggerExit.AddListener(ObjectExitTrigger);
        ActorEvents.eventActorKilled.AddListener(OnActorKilled);
    }

    void OnDisable()
    {
        GameEvents.eventTriggerEnter.RemoveListener(ObjectEnterTrigger);
        GameEvents.eventTriggerStay.RemoveListener(ObjectInTrigger);
        GameEvents.eventTriggerExit.RemoveListener(ObjectExitTrigger);
        ActorEvents.eventActorKilled.RemoveListener(OnActorKilled);
    }

    //set the runtime state
    void Update()
    {
        UpdateInput();
        UpdateTargetingReticles();
    }
    #endregion
    #region functions
    void UpdateTargetingReticles()
    {
        if (useTargetingReticle)
        {
            // Also rebuilds the reticle after TargetNearest or OnActorKilled destroyed it, because
            // a destroyed object tests false from the next frame on.
            if (!targetReticle)
                targetReticle = Instantiate(targetReticlePrefab, volumeSource);

            // A step runs when the window has expired or the pressed button matches the color. For
            // example, with color index 2, a press of button 1 with 0.2 s left does nothing until
            // the timer drops below zero.
            if(currentReticleTime < 0 || lastButtonIndex == currentColorIndex)
            {
                if(lastTarget && nearestTarget && lastTarget != nearestTarget)
                {
                    lastTarget = nearestTarget;
                }

                if(nearestTarget)
                {
                    // Reached when the window expired, even with a press this frame. Unless
                    // onlyTargetNearest is set, the target leaves the candidates, and
                    // ObjectInTrigger adds it back while it stays in the volume.
                    if(lastButtonIndex < 0 || currentReticleTime < 0)
                    {
                        if (!onlyTargetNearest)
                        {
                            targetsPool.Remove(nearestTarget); //remove the target
                            nearestTarget = null;
                        }
                    }
                    else if(lastButtonIndex > -1)
                    {
                        GameEvents.eventPlayerAttack.Invoke();

                        if (lastButtonIndex == currentColorIndex)
                        {
                            if (targetPool.Count < maxTargetPoolCount)
                            {
                                targetPool.Add(nearestTarget);
                            }
                        }

                        if (!onlyTargetNearest)
                        {
                            targetsPool.Remove(nearestTarget); //remove the target
                        }

                        nearestTarget = null;
                    }
                }

                lastButtonIndex = -1;

                //remove any destroyed targets
                attackPool.RemoveAll(t => t == null);
                targetPool.RemoveAll(t => t == null);
                targetsPool.RemoveAll(t => t == null);
                 
                //update target
                if (targetPool.Count < maxTargetPoolCount)
                {
                    targetReticle.SetActive(true);
                    UpdateReticleColor();
                    TargetNearest();
                }
                else
                {
                    // With targetPool full, no search is made and the reticle's TargetMarker is
                    // told to lock.
                    targetReticle.GetComponent<TargetMarker>().TargetLock();
                }

                currentReticleTime = targetWindowTime;
            }

            if (targetReticle)
            {
                // Each frame the reticle is snapped to its parent's origin, turned toward the
                // camera, shifted by positionOffset along its own axes and turned by
                // rotationOffset.
                targetReticle.transform.localPosition = Vector3.zero;

                targetReticle.transform.LookAt(mainCamera.transform.position);
                targetReticle.transform.Translate(positionOffset, Space.Self);
                targetReticle.transform.localEulerAngles += rotationOffset;

                currentReticleTime -= Time.deltaTime;
            }
        }
    }

    void UpdateInput()
    {
        if (useTargetingReticle)
        {
            // This is reset every frame, so a press lasts one frame, and if several buttons go
            // down together the highest number wins.
            lastButtonIndex = -1;

            if (InputController.button1Down)
                lastButtonIndex = 1;

            if (InputController.button2Down)
                lastButtonIndex = 2;

            if (InputController.button3Down)
                lastButtonIndex = 3;
        }
    }

    /// <summary>
    /// Destroys the reticle and empties both target lists, leaving attackPool and nearestTarget as
    /// they are.
    /// </summary>
    public void Reset()
    {
        Destroy(targetReticle);

        targetPool.Clear();
        targetsPool.Clear();
    }

    void ObjectEnterTrigger(Collider other, Collider trigger)
    {
        if (other.gameObject.tag.ToLower() != "enemy")
            return;

        if (trigger == attackTrigger)
        {
            LucidActor actor = other.GetComponent<LucidActor>();
            // The collider may sit on a child of the actor, so the parents are searched when the
            // collider's own object has no LucidActor.
            actor = (actor == null) ? other.transform.GetComponentInParent<LucidActor>() : actor;

            if (!actor)
            {
                Debug.LogErrorFormat("Could not locate LucidActor for {0}", other.gameObject.name);
            }

            if (actor && !attackPool.Contains(actor))
            {
                // Inserting at index 0 puts the latest arrival first, and the Contains check keeps
                // each actor in the list once.
                attackPool.Insert(0, actor);

                if(dragActors.Contains(actor.characterDefinition))
                {
                    //override their position
                    actor.transform.SetParent(attackTrigger.transform);
                    actor.rigidBody.isKinematic = true;

                    actor.BroadcastMessage("AddedToDamagePool", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void ObjectInTrigger(Collider other, Collider trigger)
    {
        if (trigger != volumeTrigger || other.gameObject.tag.ToLower() != "enemy")
            return;

        LucidActor actor = other.gameObject.GetComponent<LucidActor>();

        actor = (actor == null) ? other.transform.GetComponentInParent<LucidActor>() : actor;

        if (!actor)
        {
            Debug.LogErrorFormat("Could not locate LucidActor for {0}", other.gameObject.name);
            return;
        }

        Targetable targetable = actor.GetComponent<Targetable>();

        if (!targetable)
            return;

        // This runs on every stay event, so the check stops an actor from being added twice or
        // re-added while it is locked in targetPool.
        if (!targetPool.Contains(actor) && !targetsPool.Contains(actor))
        {
            targetsPool.Add(actor);
        }
    }

    void ObjectExitTrigger(Collider other, Collider trigger)
    {
        if (trigger != volumeTrigger || other.gameObject.tag.ToLower() != "enemy")
            return;

        LucidActor actor = other.GetComponent<LucidActor>();

        actor = (actor == null) ? other.transform.GetComponentInParent<LucidActor>() : actor;

        if (!actor)
        {
            Debug.LogErrorFormat("Could not locate LucidActor for {0}", other.gameObject.name);
        }

        if (targetsPool.Contains(actor))
        {
            targetsPool.Remove(actor);

            // Clears the selection when the leaving actor is the current target, or when either
            // one is missing, so the next window searches again.
            if(!actor || !nearestTarget || actor?.transform == nearestTarget?.transform)
            {
                nearestTarget = null;
                currentNearest = Vector3.zero;
            }
        }
    }

    void UpdateReticleColor()
    {
        currentColorIndex = UnityEngine.Random.Range(1, reticleColors.Length);

        foreach(SpriteRenderer sp in targetReticle?.GetComponentsInChildren<SpriteRenderer>())
        {
            sp.color = reticleColors[currentColorIndex];
        }
    }

    void TargetNearest()//performed only once on trigger/execute
    {
        // With no candidates, the reticle is parked under volumeForwarder, hidden and destroyed,
        // and UpdateTargetingReticles builds a new one on the next frame.
        if (targetsPool.Count < 1)
        {
            targetReticle.transform.parent = volumeForwarder.transform;
            targetReticle.transform.localPosition = Vector3.zero;

            targetReticle.SetActive(false);
            Destroy(targetReticle);

            return;
        }

        for (int i = 0; i < targetsPool.Count; i++)
        {
            if (nearestTarget)
            {
                currentNearest = transform.InverseTransformPoint(nearestTarget.transform.position);
            }

            // Distances are measured in this object's local space. For example, with candidates at
            // 5 and 3 units, the first is taken because nearestTarget is null, and the second
            // replaces it because 3 < 5.
            nextPosition = transform.InverseTransformPoint(targetsPool[i].transform.position);

            if (nearestTarget == null || (nextPosition.magnitude < currentNearest.magnitude))
            {
                bool lineOfSight = false;

                if (requireLineOfSight)
                    lineOfSight = transform.HasLineOfSight(targetsPool[i].transform, layerMask, mainCamera.farClipPlane);

                // A candidate with no line of sight is skipped and nearestTarget stays unchanged,
                // so later candidates are still compared.
                if (!requireLineOfSight || lineOfSight)
                {
                    nearestTarget = targetsPool[i];
                }

                if (useTargetingReticle)
                {
                    // This runs for each closer candidate, even one rejected for line of sight, so
                    // the color can change several times in one search.
                    UpdateReticleColor();
                }
            }
        }

        if (useTargetingReticle)
        {
            //keep the targeting reticle in the forward position until explicitly told to update
            targetReticle.transform.parent = nearestTarget?.transform;
            // If no target was found, the parent is null and the reticle sits at the scene origin.
            targetReticle.transform.localPosition = Vector3.zero;
            targetReticle.SetActive(true);
        }
    }
    #endregion

    private void OnActorKilled(LucidActor victim, LucidActor killer)
    {
        // The reticle dies with its target and is rebuilt by UpdateTargetingReticles on the next
        // frame.
        if (victim == nearestTarget)
        {
            Destroy(targetReticle);
        }

        if (targetPool.Contains(victim))
            targetPool.Remove(victim);

        if (targetsPool.Contains(victim))
            targetsPool.Remove(victim);
    }
}
