/*
 * Wears durability down with damage and, at zero or below, explodes once: spawns ExplosionEffect,
 * damages every collider on LayersAffected within BlastRadius, then destroys the object.
 */
using UnityEngine;
using System.Collections;
using SolvoNix;
using SolvoNix.Actors;

namespace BranoTia {

	public class Explodable : MonoBehaviour {
		
		[Header("durability of Object")]
		public float durability = 200;

		[Header("ExplosionEffect")]
		public GameObject ExplosionEffect;

		[Header("Blast Attributes")]
		[Range(1, 100)] 
		public float BlastRadius = 10;

		[MinMaxIntRange(0, 100)]
		public RangedInt blastDamage = new RangedInt(10, 50);

		[Header("Layers Affected")]
		public LayerMask LayersAffected;

		private Collider collider = new Collider();

		private void Awake() {
			collider = GetComponent<Collider>();
		}

		public void TakeDamage(DamageInfo damageInfo) => TakeDamage(damageInfo.damage);
		public void TakeDamage(float damage)
		{
			durability -= damage;
			// Disabling the collider before the coroutine starts serves as the exploded flag, so
			// later hits start no second blast.
			if (durability <= 0 && collider.enabled) {
				collider.enabled = false;
				StartCoroutine(DamageObjects());
			}
		}

		private IEnumerator DamageObjects() {

			Instantiate(ExplosionEffect, transform.position, transform.rotation);
			Collider[] cols = Physics.OverlapSphere(transform.position, BlastRadius, LayersAffected);
			for (int i = 0; i < cols.Length; i++)
			{

				LucidActor actor = null;
				if (cols[i]) {
					actor = cols[i].GetComponentInParent<LucidActor>();
				}
				// Random damage between blastDamage.min and max, typed as crushing; the last flag
				// is set on about one hit in ten.
				DamageInfo damageInfo = new DamageInfo(UnityEngine.Random.Range(blastDamage.min, blastDamage.max), null, actor != null ? actor.damageHandler : null, DamageInfo.DamageType.Crushing, (UnityEngine.Random.value < 0.1f));
				// A LucidActor on the collider or above it gets damage through the shared event;
				// any other collider gets a TakeDamage message sent up its hierarchy.
				if (actor) {
					ActorEvents.eventDamageDealt.Invoke(damageInfo);
				}
				else if (cols[i]) {
					cols[i].SendMessageUpwards("TakeDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
				}
				// Yields one frame per collider, so a blast reaching five colliders ends on the
				// fifth frame, before Destroy.
				yield return null;
			}
			Destroy(gameObject);
		}


	}
	
}
