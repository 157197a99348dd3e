/*
 * Adds _moveSpeed to the local position every frame, so speed scales with frame rate.
 */
using UnityEngine;

namespace BranoTia.Utility {
	public class AutoTranslate : MonoBehaviour
	{
		[SerializeField] private Vector3 _moveSpeed = Vector3.zero;

		private void Update()
		{
			transform.localPosition += _moveSpeed;
		}
	}
}
