/*
 * Animates a collectible that sits under a parent Rigidbody, turning and bobbing around its start
 * position. When a collider with an authorized tag enters its trigger, it hides itself and plays
 * the pickup sound. If that collider belongs to a PlayerManager, it raises the buff event with its
 * buff prefab. It can also post an on-screen message, and after the sound ends it destroys its
 * parent. Initialize, called from Start, must run before Update, because it caches the parent
 * Rigidbody, the AudioSource, the renderer and the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SolvoNix;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(AudioSource))]
public class PickupItem : MonoBehaviour
{
    /// <summary>
    /// This prefab is sent with its valuePerTick through eventApplyBuff, and the buff grid makes
    /// its own copy of it.
    /// </summary>
    public PlayerBuff playerBuff;


    [Space(3), Header("Settings")]
    public string powerupName = "New Powerup";

    /// <summary>
    /// Initialize fills an empty list with "Player".
    /// </summary>
    public List<string> authorizedTags = new List<string>();

    [Space(3), Header("Pickup Messages")]
    [TextArea]
    public string pickupMessage = "You collected up a {0}";
    /// <summary>
    /// Adds up to RGB (1, 0.5, 0), an orange.
    /// </summary>
    public Color pickupMessageColor = Color.red + (Color.green * 0.5f);
    [TextArea]
    public string pickupFailMessage = "You cannot collect {0}";
    public Color pickupFailMessageColor = Color.red;

    [Space(3), Header("Animation Settings")]
    public Vector3 rotationSpeed;

    /// <summary>
    /// -1 acts as a marker: Initialize replaces it with Random.value, between 0 and 1. That phase
    /// offset keeps separate pickups from bobbing in step.
    /// </summary>
    public float bobAmount = -1.0f;
    public float bobSpeed = 0.2f;
    public float bobAmplifier = 0.4f;

    /// <summary>
    /// A negative value turns off the switch to kinematic in Update.
    /// </summary>
    public float isKinematicDelay = 3f;

    [Space(3), Header("Audio Clips")]
    public AudioClip pickupSound;
    public AudioClip pickupFailSound;
    public AudioClip respawnSound;

    private Rigidbody parentRigidbody;
    private Vector3 spawnPosition;
    private AudioSource audioSource;
    private new Renderer renderer;
    private new Collider collider;
    
    public bool isPickedUp { get; private set; }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {

    }

    // Start is called just before any of the Update methods is called the first time.
    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        spawnPosition = transform.localPosition;
        // The pickup must have a parent; that parent's Rigidbody is the body that later becomes
        // kinematic and is destroyed on pickup.
        parentRigidbody = transform.parent.GetComponent<Rigidbody>();

        audioSource = GetComponent<AudioSource>();
        renderer = GetComponentInChildren<Renderer>();
        collider = GetComponent<Collider>();

        audioSource.clip = pickupSound;
        audioSource.loop = false;
        audioSource.playOnAwake = false;
        audioSource.dopplerLevel = 0.0f;
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        audioSource.minDistance = 3.0f;
        audioSource.maxDistance = 100.0f;

        if (bobAmount == -1)
            bobAmount = Random.value;

        if(authorizedTags.Count == 0)
        {
            authorizedTags.Add("Player");
        }
    }

    void Update()
    {
        UpdateMovement();

        // Once picked up and silent, only this child is destroyed here, while QueueSelfDestruct
        // destroys the parent.
        if(isPickedUp && !audioSource.isPlaying)
        {
            //queue destroy
            Destroy(gameObject);
        }

        // A new coroutine starts on every frame this condition holds, and each one sets
        // isKinematic after the delay.
        if(parentRigidbody.inertiaTensor == Vector3.zero && isKinematicDelay >= 0.0f)
        {
            StartCoroutine(QueueIsKinematic(isKinematicDelay));
        }
    }

    IEnumerator QueueIsKinematic(float delay)
    {
        yield return new WaitForSeconds(delay);
        parentRigidbody.isKinematic = true;
    }

    void UpdateMovement()
    {
        // Update rotation
        transform.localEulerAngles += rotationSpeed * Time.deltaTime;

        // Update holder Y
        if (bobAmplifier != 0.0f && bobSpeed != 0.0f)
            transform.localPosition = spawnPosition + (Vector3.up * (Mathf.Cos((Time.time + bobAmount) * (bobSpeed * 10.0f)) * bobAmplifier));
    }

    void OnTriggerEnter(Collider other)
    {
        // Later trigger contacts before the object is gone are ignored, so the buff and sound fire
        // only once.
        if (isPickedUp) return;
        bool authorized = false;
        foreach(string s in authorizedTags.ToArray())
        {
            if (other.CompareTag(s)) { authorized = true; break; }
        }
        if (!authorized) return;

        isPickedUp = true;

        // Hiding the collider and renderer, rather than destroying the object, lets the pickup
        // sound finish.
        collider.enabled = false;
        renderer.enabled = false;
        audioSource.clip = pickupSound;
        audioSource.Play();

        // Other authorized colliders still use up the pickup but apply no buff.
        if(other.GetComponentInParent<PlayerManager>())
        {
            GameEvents.eventApplyBuff.Invoke(playerBuff, playerBuff.valuePerTick);
        }


        // The message appears only when LocalGame.osmMachine is set.
        if (LocalGame.osmMachine)
        {
            OSMMachine.NewOSM(string.Format(pickupMessage, powerupName), pickupMessageColor);
        }

        StartCoroutine(QueueSelfDestruct());
    }

    IEnumerator QueueSelfDestruct()
    {
        while (audioSource.isPlaying)
            yield return null;


        // Destroying the parent also removes this pickup with it.
        Destroy(transform.parent.gameObject);
    }
}
