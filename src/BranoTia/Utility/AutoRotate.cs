/*
 * Adds _spinSpeed degrees to the local Euler angles every frame, so turn rate scales with frame
 * rate.
 */
using UnityEngine;

namespace BranoTia.Utility {
	public class AutoRotate : MonoBehaviour
	{
		[SerializeField] private Vector3 _spinSpeed = Vector3.zero;

		private void Update()
		{
			transform.localEulerAngles += _spinSpeed;
		}
	}
}
