/*
 * An empty component that adds no data or behaviour to its object.
 */
using UnityEngine;

public class AdjustRigidbodySettings : MonoBehaviour
{

}
