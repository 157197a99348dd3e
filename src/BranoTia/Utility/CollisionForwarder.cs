using UnityEngine;

namespace BranoTia.Utility {
	public class CollisionForwarder : MonoBehaviour
	{

		[SerializeField] private GameObject _receiver;

		/// <summary>
		/// Set by callers; nothing in this class invokes them.
		/// </summary>
		public TriggerEvent OnTrigger { get; set; }
		public CollisionEvent OnCollision { get; set; }

		private void OnTriggerEnter(Collider other)
		{
		}
		private void OnCollisionEnter(Collision collision)
		{
		}
	}
}
