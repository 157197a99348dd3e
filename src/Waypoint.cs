/*
 * Disables the object's Renderer at start, so the waypoint shows in the editor but not during
 * play.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
	void Start ()
	{
		GetComponent<Renderer>().enabled = false;
	}
}
