using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SolvoNix
{
    /// <summary>
    /// Spawns one or more random prefabs at this transform once no spawned object remains, keeping
    /// clear of the local player.
    /// </summary>
    public class RandomSpawner : MonoBehaviour
	{
		public GameObject spawnObject { get; protected set; }

		public Actors.LucidActor spawnActor { get; protected set; }

		public SpawnAnouncer spawnAnouncer { get; protected set; }

		#region Gizmo variables
		[HideInInspector]
		public GizmoShape gizmoShape = GizmoShape.Sphere;

		[HideInInspector]
		public Color gizmoColor = new Color(1.0f, 0.0f, 0.0f, 0.25f);
		#endregion

		[HideInInspector]
		[MinMaxFloatRange(0.0f, 5.0f)]
		public RangedFloat spawnDelay = new RangedFloat(0.5f, 1.0f);

		[HideInInspector]
		[Range(1f, 15f)]
		public float spawnRadius = 5f;

		[HideInInspector]
		[Range(0.0f, 100.0f)]
		public float safePlayerRange = 30f;

		[HideInInspector]
		public bool spawnAsChild = true;

		[HideInInspector]
		[MinMaxFloatRange(0f, 360f)]
		public RangedFloat rotationX;

		[HideInInspector]
		[MinMaxFloatRange(0f, 360f)]
		public RangedFloat rotationY = new RangedFloat(0.0f, 360.0f);

		[HideInInspector]
		[MinMaxFloatRange(0f, 360f)]
		public RangedFloat rotationZ;

		[HideInInspector]
		[Range(-1, 600)]
		public int respawnTime = 5;

		[HideInInspector]
		public bool spawnMultiple;

		[HideInInspector]
		public bool spawnsAreActors;

		[HideInInspector]
		public List<Spawnable> spawnables = new List<Spawnable> ();


		/// <summary>
		/// Guards against queuing a second respawn while one is pending or running.
		/// </summary>
		bool isSpawning;
		GameObject playerObject;

		[HideInInspector]
		public EventItemSpawned onItemSpawned = new EventItemSpawned ();
		[HideInInspector]
		public UnityEvent onSpawnComplete = new UnityEvent ();


		public enum GizmoShape
		{
			Rectangle,
			Sphere,
		}

		[System.Serializable]
		public struct Spawnable
		{
			public GameObject prefab;

			[Range(0.0f, 1.0f)]
			public float spawnChance;

			public RangedInt countRange;
		}

		[System.Serializable]
		public class EventItemSpawned : UnityEvent<GameObject> { }
		
		private void Awake ()
		{
			// get a reference to the SpawnAnouncer component, if it exists
			spawnAnouncer = GetComponent<SpawnAnouncer> ();
		}

		/// <summary>
		/// Called before the first frame update
		/// </summary>
		void Start ()
		{
			QueueSpawn ();
		}

		void Update ()
		{
			// if nothing is spawned (or the spawned actor is dead) and isSpawning is false
			if ((!spawnObject && !spawnActor || spawnsAreActors && spawnActor && spawnActor.character && spawnActor.character.health < 1.0f) && !isSpawning)
			{
				isSpawning = true;

				// Waits respawnTime seconds before queuing; the Range allows -1.
				Invoke ("QueueSpawn", respawnTime);
			}
			
		}

		void QueueSpawn ()
		{
			isSpawning = true;
			StartCoroutine (SpawnObject ());
		}

		IEnumerator SpawnObject ()
		{
			if (!playerObject)
				playerObject = GameObject.FindGameObjectWithTag ("LocalPlayer");
			
			// return if no player or player is too close
			if (transform.position == Vector3.zero || safePlayerRange > 0.0f && !playerObject || safePlayerRange > 0.0f && Vector3.Distance(transform.position, playerObject.transform.position) < safePlayerRange) {
				isSpawning = false;
				yield break;
			}
			
			// wait for a random time to spawn from min to max range
			yield return new WaitForSeconds (Random.Range(spawnDelay.min, spawnDelay.max));

			// for each spawnable...
			for (int i = 0; i < spawnables.Count; i++)
			{
				// skip if we should not spawn
				if (Random.value > spawnables[i].spawnChance)
				{
					yield return null;
					continue;
				}

				// otherwise, if should spawn the collectible, spawn it 
				// if the spawner should spawn the object as its child...
				this.spawnObject = Instantiate (spawnables[i].prefab, spawnAsChild ? transform : null);

				// As a child the object sits exactly on the spawner with no rotation; only
				// unparented spawns use the random rotation ranges.
				this.spawnObject.transform.localPosition = spawnAsChild ? Vector3.zero : transform.position;
				this.spawnObject.transform.localEulerAngles = spawnAsChild ? Vector3.zero : new Vector3 (Random.Range (rotationX.min, rotationX.max), Random.Range (rotationY.min, rotationY.max), Random.Range (rotationZ.min, rotationZ.max));

				spawnActor = this.spawnObject.GetComponent<Actors.LucidActor> ();

				if (spawnActor)
				{
					// set AI's target
					Actors.TargetInfo target = new Actors.TargetInfo() { transform = transform };
					// Spawned actors get this spawner as their navigation target.
					spawnActor.navigator.SetTarget(target);
				}

				// invoke the item spawned event
				onItemSpawned.Invoke (spawnables[i].prefab);

				// break if we're not spawning multiple of the object
				if (!spawnMultiple) break;

				yield return null;
			}

			onSpawnComplete.Invoke ();
			isSpawning = false;
		}

		void OnDrawGizmos ()
		{
			Color oldColor = Gizmos.color;

			Gizmos.color = gizmoColor;

			if (gizmoShape == GizmoShape.Sphere) {
				Gizmos.DrawSphere (transform.position, spawnRadius);
			} else {
				const float height = 2;

				// The box is lifted by half its height so it rests on the spawner's position.
				Gizmos.DrawCube (transform.position + (Vector3.up*height)/2f, new Vector3(1, height, 1));
			}

			Gizmos.color = oldColor;
		}
    }
}
