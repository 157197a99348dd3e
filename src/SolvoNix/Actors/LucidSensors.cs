/*
 * Gives an actor sight. A target counts as seen when it lies inside a forward view cone and is the
 * first thing a ray from the eye point hits. ScanForVisibleActors checks every actor in a sphere
 * around the eye with that test. HasLineOfSight uses the navigator's direction helper. The scan
 * does nothing while the actor is not ready or while its combatant already has a target. Both
 * checks read visualMidpoint, actorLayers, viewAngle and viewRadius.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    public class LucidSensors : MonoBehaviour
    {
        #region Variables
        [HideInInspector] public bool showDebugInfo;
        [HideInInspector] public Color lineOfSightAreaColor = new Color(1, 0.25f, 0.25f, 0.0625f);
        [HideInInspector] public Color blindSpotAreaColor = new Color(1, 0.85f, 0.25f, 0.0625f);
        [HideInInspector] public LayerMask actorLayers;
        [HideInInspector] public Transform visualMidpoint;

        [HideInInspector] public float lineCastOverlap = 0.01f;

        /// <summary>
        /// HasLineOfSight accepts targets within viewAngle * 0.8 of the eye's forward direction:
        /// 110 gives 88 degrees to either side.
        /// </summary>
        [HideInInspector] public int viewAngle = 110;
        /// <summary>
        /// Used as both the ray length and the scan sphere radius.
        /// </summary>
        [HideInInspector] public int viewRadius = 25;

        [HideInInspector] private LucidActor actor;
        private LayerMask defaultLayer;

        #endregion

        //---------- Unity Callbacks Start -----------

        private void Awake()
        {
            defaultLayer = LayerMask.NameToLayer("Default");
            actor = GetComponent<LucidActor>();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            CancelInvoke();
        }

        //---------- Unity Callbacks End -------------


        //---------- Public Methods Start ------------

        public static Vector3 DirectionFromAngle(Transform transform, float angleInDegrees, bool angleIsGlobal = false)
        {
            if (!angleIsGlobal)
            {
                // Local mode adds the object's yaw, so an angle of 0 means the object's forward
                // direction rather than world +Z.
                angleInDegrees += transform.localEulerAngles.y;
            }
            // Angles run clockwise from +Z as seen from above: 0 gives (0,0,1) and 90 gives
            // (1,0,0).
            return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
        }

        public bool HasLineOfSight(Transform target, LayerMask layerMask, bool excludeOwnLayer = false)
        {
            if (!target)
            {
                return false;
            }

            // The direction is measured from the actor's transform, while the ray below is cast
            // from visualMidpoint.
            Vector3 direction = actor.navigator.DirectionToTarget(target);
            if (Vector3.Angle(visualMidpoint.forward, direction) < (viewAngle * 0.8f))
            {
                LayerMask raycastLayers;
                if (excludeOwnLayer)
                {
                    // Clears this object's layer bit so the ray passes through colliders on the
                    // actor's own layer.
                    raycastLayers = layerMask & ~(1 << gameObject.layer);
                }
                else
                {
                    raycastLayers = layerMask;
                }

                // The Default layer is always added so that scenery on it can block the view.
                raycastLayers = raycastLayers | LayerMask.GetMask("Default");

                if (Physics.Raycast(visualMidpoint.position, direction, out RaycastHit hitInfo, viewRadius, raycastLayers))
                {
                    // Compares tags, not objects: the first thing the ray hits counts as the
                    // target whenever it shares the target's tag.
                    return hitInfo.collider.tag == target.tag;
                }
            }
            return false;
        }

        //---------- Public Methods End --------------

        //---------- Target Scans Start --------------

        public System.Collections.Generic.List<LucidActor> ScanForVisibleActors(System.Collections.Generic.List<LucidActor> visibleActors)
        {
            // Returns null, not an empty list, when the actor is not ready or already has a combat
            // target, so callers must handle both results.
            if (actor.readinessState == LucidActor.ReadinessStates.NotReady || actor.combatant.targetInfo.transform != null)
            {
                return null;
            }

            // The caller's list is cleared and refilled here, so its earlier contents are lost
            // even when nothing is seen.
            visibleActors.Clear();
            Collider[] colliders = Physics.OverlapSphere(visualMidpoint.position, viewRadius, actorLayers);
            foreach (Collider collider in colliders)
            {
                // GetComponent looks only on the collider's own GameObject, so a collider on a
                // child object of an actor is skipped.
                LucidActor source = collider.GetComponent<LucidActor>();
                if (source && source != actor && source.readinessState != LucidActor.ReadinessStates.NotReady)
                {
                    // The Contains check stops an actor with several colliders in the sphere from
                    // being added more than once.
                    if (!visibleActors.Contains(source) && HasLineOfSight(source.transform, actorLayers))
                    {
                        visibleActors.Add(source);
                    }
                }
            }

            if (visibleActors.Count > 0)
            {
                return visibleActors;
            }

            // An empty result is returned as a new list rather than the cleared list that was
            // passed in.
            return new System.Collections.Generic.List<LucidActor>();
        }

        //---------- Target Scans End ----------------
    }

}
