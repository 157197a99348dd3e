/*
 * Moves an actor along a NavMesh using animation root motion. The agent plans the path, but with
 * updatePosition turned off it does not move the transform itself. On each animator move, the
 * transform is placed at the animator's root position at the agent's height, and the agent's
 * simulated position is pulled back if it drifts ahead. Update measures how far the transform
 * actually moved and passes that speed to the animator, which closes the loop between animation
 * and navigation. Helpers turn the actor toward its next path corner, set fixed or random
 * destinations, and give the direction and angle to targets.
 */
using UnityEngine;
using UnityEngine.AI;

namespace SolvoNix.Actors
{
    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(LucidActor))]
    public class LucidNavigator : MonoBehaviour
    {
        #region Variables

        [HideInInspector] [Range(0.1f, 10)] public float walkSpeed = 3.5f;
        [HideInInspector] [Range(0.1f, 10)] public float runSpeed = 7f;
        [HideInInspector] [Range(0.001f, 50)] public float turnSpeed = 3f;
        /// <summary>
        /// The largest gap allowed between the agent's simulated position and the transform before
        /// OnAnimatorMove pulls the agent back.
        /// </summary>
        [HideInInspector] [Range(0.0001f, 1)] public float maxAgentDistance = 0.01f;
        /// <summary>
        /// The fraction of that gap the agent keeps when it is pulled back.
        /// </summary>
        [HideInInspector] [Range(0.0001f, 1)] public float worldDeltaModifier = 0.9f;

        [HideInInspector] public TargetInfo targetInfo;

        private LucidActor actor;
        private Vector3 lastPosition = Vector3.zero;

        /// <summary>
        /// Speed in metres per second over the last frame. It starts at -1, but Update computes it
        /// before the animator reads it.
        /// </summary>
        private float agentMoveVelocity = -1f;

        public bool useRuntimeNavMeshes { get; protected set; }
        public NavMeshAgent navMeshAgent { get; protected set; }
        /// <summary>
        /// These pass through to the agent, which Awake assigns, so they cannot be used before
        /// Awake.
        /// </summary>
        public float speed
        {
            get
            {
                return navMeshAgent.speed;
            }
            set
            {
                navMeshAgent.speed = value;
            }
        }
        public float angularSpeed
        {
            get
            {
                return navMeshAgent.angularSpeed;
            }
            set
            {
                navMeshAgent.angularSpeed = value;
            }
        }

        #endregion
        

        //---------- Unity Callbacks Start -----------

        private void Awake()
        {
            actor = GetComponent<LucidActor>();
            navMeshAgent = GetComponent<NavMeshAgent>();
        }

        private void OnEnable()
        {
            // Resetting on enable stops the first speed sample from counting a jump made while the
            // component was disabled.
            lastPosition = transform.position;
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            CancelInvoke();
        }

        private void Start()
        {
            // With updatePosition off, the agent simulates movement but leaves setting the
            // transform to OnAnimatorMove.
            navMeshAgent.updatePosition = false;
        }

        private void Update()
        {
            // Velocity is measured before the animator value is written, so the animator gets this
            // frame's speed.
            CalculateNavAgentVelocity();
            UpdateAnimatorLocomotionValues();
        }

        private void OnAnimatorMove()
        {
            if (!navMeshAgent.enabled || !navMeshAgent || !actor.animator.animator)
            {
                return;
            }


            Vector3 rootPosition = actor.animator.animator.rootPosition;
            // Horizontal position follows the animation and height follows the agent, so
            // animations that drift vertically still stay on the NavMesh surface.
            rootPosition.y = navMeshAgent.nextPosition.y;
            transform.position = rootPosition;

            Vector3 worldDeltaPosition = navMeshAgent.nextPosition - transform.position;
            if (worldDeltaPosition.magnitude > maxAgentDistance)
            {
                // With a 0.5 m gap and a modifier of 0.9, the agent is reset 0.45 m from the
                // transform in the same direction, so it cannot run far ahead of the animated
                // body.
                navMeshAgent.nextPosition = transform.position + (worldDeltaModifier * worldDeltaPosition);
            }
        }

        //---------- Unity Callbacks End -------------


        //---------- Public Methods Start ------------
        #region Public Methods

        public void TurnTowardsPosition(Vector3 position)
        {
            Vector3 direction = (position - transform.position).normalized;
            
            if(direction.x < float.MinValue || direction.z < float.MinValue)
            {
                return;
            }
            else
            {
                Quaternion lookRotation = transform.rotation;

                if (direction != Vector3.zero)
                {
                    // The direction is flattened to the horizontal plane so the actor turns left
                    // or right without tilting up or down.
                    lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z));
                }

                // Slerp clamps its factor to 1. An angularSpeed of 30 at 60 fps gives 0.5,
                // covering half the remaining turn each frame; values above the frame rate make
                // the actor face the target at once.
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * navMeshAgent.angularSpeed);
            }

        }

        public void UpdateDirection()
        {
            if (!actor.activeTargetInfo.transform || actor.readinessState == LucidActor.ReadinessStates.NotReady)
            {
                return;
            }

            Vector3 lookPosition = actor.activeTargetInfo.transform.position;

            // Offset to center of mass.
            if (navMeshAgent.path.corners.Length == 1)
            {
                // A NavMesh path's first corner is its start point, so when there are more corners
                // the second one is the next waypoint to face. Either corner is raised 0.5 m. With
                // no corners, the target's own position is used.
                lookPosition = navMeshAgent.path.corners[0] + new Vector3(0f, 0.5f, 0f);
            }
            else if (navMeshAgent.path.corners.Length > 1)
            {
                lookPosition = navMeshAgent.path.corners[1] + new Vector3(0f, 0.5f, 0f);
            }
           
            TurnTowardsPosition(lookPosition);
        }

        public void SetTarget(TargetInfo targetInfo)
        {
            // A target without a transform is ignored and the previous target is kept.
            if (!targetInfo.transform)
            {
                return;
            }
            this.targetInfo = targetInfo;
        }

        public void SetDestination(Vector3 position)
        {
            if (navMeshAgent)
            {
                navMeshAgent.SetDestination(position);
            }
        }

        /// <summary>
        /// The agent counts as done when no path is still being computed and the remaining distance
        /// is within stopping distance.
        /// </summary>
        protected bool AgentDone() => !navMeshAgent.pathPending && AgentStopping();

        protected bool AgentStopping() => navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance;

        public void SetRandomAgentDestination(Vector3 origin, float dist, int layerMask = -1)
        {
            if (navMeshAgent == null || !navMeshAgent.enabled)
            {
                return;
            }

            // Sampling runs in a coroutine so that repeated misses are spread across frames
            // instead of blocking one.
            StartCoroutine(RandomNavSphere(origin, dist, layerMask));
        }

        private System.Collections.IEnumerator RandomNavSphere(Vector3 origin, float dist, int layerMask = -1)
        {
            Vector3 randDirection = Vector2.zero;
            NavMeshHit navHit;

            do
            {
                // Tries one point per frame inside a sphere of radius dist around origin. The loop
                // ends only when SamplePosition finds NavMesh within dist of that point; until
                // then, only StopAllCoroutines in OnDestroy stops it. The mask is used as the
                // NavMesh area mask, and -1 lets every area qualify.
                randDirection = Random.insideUnitSphere * dist;
                randDirection += origin;

                yield return null;

            } while (!NavMesh.SamplePosition(randDirection, out navHit, dist, layerMask));

            navMeshAgent.SetDestination(navHit.position);
        }

        /// <summary>
        /// An unsigned angle from 0 to 180 degrees between the actor's facing and the target, so
        /// left and right give the same value.
        /// </summary>
        public float AngleToTarget(Transform target) => Vector3.Angle(DirectionToTarget(target), transform.forward);

        public Vector3 DirectionToTarget(Transform target) => (target.position - transform.position).normalized;

        private void CalculateNavAgentVelocity()
        {
            Vector3 worldDeltaPosition = transform.position - lastPosition;
            // For example, moving 0.05 m over a 0.0167 s frame gives about 3 m/s.
            agentMoveVelocity = worldDeltaPosition.magnitude / Time.deltaTime;
            lastPosition = transform.position;
        }

        private void UpdateAnimatorLocomotionValues()
        {
            actor.animator.SetFloat(actor.animator.moveSpeedHash, agentMoveVelocity);
        }
        
        public void MatchNavMeshStoppingDistanceToInteractDistance()
        {
            // Copying interactDistance makes AgentStopping report arrival once the actor is close
            // enough to interact.
            if (navMeshAgent.stoppingDistance != actor.interactDistance)
            {
                navMeshAgent.stoppingDistance = actor.interactDistance;
            }
        }

        public void ResetTarget()
        {
            targetInfo = new TargetInfo();
        }

        public Vector3 GetNavMeshHeight(Vector3 position, float distance = float.MaxValue)
        {
            // Vector3.zero doubles as the miss value, so a real hit at the world origin looks the
            // same as a miss.
            if(NavMesh.SamplePosition(position, out NavMeshHit hit, distance, NavMesh.AllAreas))
            {
                return hit.position;
            }

            return Vector3.zero;
        }


        #endregion
        //---------- Public Methods End --------------
    }
}
