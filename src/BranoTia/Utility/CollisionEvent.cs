/*
 * Delegate type for handlers that take Unity's Collision data for a contact.
 */
using UnityEngine;

namespace BranoTia.Utility {
	public delegate void CollisionEvent(Collision collision);
}
