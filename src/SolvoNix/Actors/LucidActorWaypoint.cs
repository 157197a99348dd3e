/*
 * Hides the attached renderer on Start, so the waypoint marker is invisible during play.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    public class LucidActorWaypoint : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<Renderer>().enabled = false;
        }
    }
}
