/*
 * Component with no members; it only marks a GameObject with this type.
 */
using UnityEngine;

namespace BranoTia {
	public class MobileButtons : MonoBehaviour
	{
	}
}
