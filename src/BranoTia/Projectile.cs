using UnityEngine;

namespace BranoTia {
	/// <summary>
	/// Awake reads this TrailRenderer and sets its lifetime, so the object cannot work without one.
	/// </summary>
	[RequireComponent (typeof (TrailRenderer))]
	public class Projectile : MonoBehaviour {
		[Header("Audio Settings")]
		public OneShotAudio audioEffect;

		[Header ("Flash Settings")]
		// Variable to store out MuzzleFlash
		public GameObject muzzleFlashPrefab;

		// Attempt at configurable rotation to muzzle flash spawn.
		// IRL, the particle tip comes out of the side of the flash (75, 0,0)
		public Vector3 flashRotationOffset;
		public Vector3 flashRotationRandom;

		[Space(3)]
		[Header ("Tracer Settings")]
		// Tracer speed (from bullet position ot Raycast position)
		[Range (0.0001f, 1f)]
		public float tracerSpeed = 1f;

		// How long we wish the tracer to exist
		public float tracerLifetime = 0.5f;

		// timer to calculate the tracer manually
		private float tracerTimer;

		// Projectile Spawn position (inside the GunEnd)
		private Vector3 tracerStartPos;

		// End position (hit Raycast / position)
		private Vector3 tracerEndPos;

		[Space(5)]
		[Header ("Impact Settings")]
		// Layers to impact on
		public LayerMask layerMask;

		[Space(3)]
		// Impact prefabs (in order for Wall, Metal, Sand and Dirt)
		// If none available, I simply have them all pointing to the Stone Prefab
		public GameObject stoneImpactPrefab;
		public GameObject metalImpactPrefab;
		public GameObject sandImpactPrefab;
		public GameObject dirtImpactPrefab;

		public int baseDamageMin = 10;
		public int baseDamageMax = 15;

		// Enemy reference
		public Transform aimPoint{get; protected set;}
		public PlayerManager playerHandler {get; protected set;}
		public TrailRenderer trailRenderer {get; protected set;}

		// Needed to fire only once
		private bool hasFired;

		void Awake ()
		{
			// Define the trail
			trailRenderer = GetComponent<TrailRenderer> ();
			// The trail fades over the same span as tracerLifetime.
			trailRenderer.time = tracerLifetime;
		}

		// Physics update
		void FixedUpdate () {
			// If is the first time, fire
			if (!hasFired) {
				// FireProjectile sets hasFired, so the raycast, sound and damage happen only on
				// the first physics step.
				FireProjectile ();
			}

			// Add to the timer
			tracerTimer += Time.deltaTime;

			// Get the position of the Tracer
			transform.position = Vector3.Lerp (tracerStartPos, tracerEndPos, tracerTimer / (1 - tracerSpeed));

			// Check if the position of the Tracer is the same as end position
			if (transform.position == tracerEndPos) {
				// Instantiate the Impact prefab at end position
				GameObject impact = Instantiate (stoneImpactPrefab);
				impact.transform.position = tracerEndPos;

				// Destroy the tracer
				Destroy (gameObject);
			}
		}

		// Fires the Projectile
		void FireProjectile () {
			// Set the tracer to true
			hasFired = true;

			// The tracer starts one unit behind the spawn point, opposite its forward direction.
			tracerStartPos =  transform.position + transform.forward * -1;
			Instantiate(audioEffect);

			// With an aim point the tracer heads there; without one it falls back to 100 units
			// ahead. A raycast hit below may replace either.
			if (aimPoint) {
				tracerEndPos = aimPoint.position;
			} else {
				tracerEndPos = transform.position + transform.forward * 100;
			}

			// Define the raycast (the layers it can hit and it's distance it can "see")
			Ray ray = new Ray (transform.position, transform.forward * 100);
			RaycastHit rayHit;

			// If it hits
			if (Physics.Raycast (ray, out rayHit, Mathf.Infinity, layerMask)) {

				// The integer Random.Range excludes the max, so the defaults 10 and 15 give 10 to
				// 14.
				int damageValue = UnityEngine.Random.Range(baseDamageMin, baseDamageMax);

				// If there is no enemyhandler
				if (!playerHandler) {
					// Set the end position to the object position
					tracerEndPos = rayHit.transform.position;
				} 
					
				// The DamageReceiver check is on the hit object, but the message goes to its whole
				// root hierarchy. The amount is negated, so it reduces health.
				if (rayHit.transform.gameObject.GetComponent<DamageReceiver>()) {
					HealthInfo damage = new HealthInfo(playerHandler, -damageValue);
					rayHit.transform.root.gameObject.BroadcastMessage("AdjustHealth", damage);
				}
			}
			
			// if the two vectors are the same
			if (tracerEndPos == Vector3.zero && playerHandler) {
				// Checks where the enemy is
				tracerEndPos = aimPoint.position;
			}
		
		}
		/// <summary>
		/// FireProjectile reads the aim point and player manager once, on the first FixedUpdate.
		/// Set them right after instantiating.
		/// </summary>
		public void SetAimPoint (Transform t) {
			aimPoint = t;
		}
		
		/* Assigns Player Manager to Weapon */
		public void SetPlayerManager(PlayerManager obj) {
			playerHandler = obj;
		}
	}
} 
