/*
 * Delegate type for handlers that are given the other Collider in a trigger contact.
 */
using UnityEngine;

namespace BranoTia.Utility {
	public delegate void TriggerEvent(Collider other);
}
