using UnityEngine;

namespace BranoTia.Utility {
	public class CollisionForwarder : MonoBehaviour
	{

		[SerializeField] private GameObject _receiver;

		/// <summary>
		/// Set by callers; invoked on each trigger or collision enter.
		/// </summary>
		public TriggerEvent OnTrigger { get; set; }
		public CollisionEvent OnCollision { get; set; }

		private void OnTriggerEnter(Collider other)
		{
			OnTrigger?.Invoke(other);
		}
		private void OnCollisionEnter(Collision collision)
		{
			OnCollision?.Invoke(collision);
		}
	}
}
