// Stand-in for UnityEngine.AI (the engine is not available here): the whole world is walkable; an agent walks straight to its destination at its speed.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// Always true with the point itself; Unity finds the nearest navmesh point within
        /// maxDistance, or returns false.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour { }

    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Position, m_Destination;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool pathPending => false;

        public Vector3 destination => m_HasPath ? m_Destination : m_Position;
        public Vector3 nextPosition { get => m_Position; set => m_Position = value; }
        public float remainingDistance => m_HasPath ? Vector3.Distance(m_Position, m_Destination) : 0f;
        public NavMeshPath path => new NavMeshPath { corners = m_HasPath ? new[] { m_Position, m_Destination } : new Vector3[0] };

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        void OnEnable() => m_Position = transform.position;

        /// <summary>
        /// Straight line, no turning; Unity's agent follows the navmesh and turns the transform by
        /// default.
        /// </summary>
        void Update()
        {
            if (updatePosition) m_Position = transform.position;
            if (m_HasPath && remainingDistance > stoppingDistance)
                m_Position = Vector3.MoveTowards(m_Position, m_Destination, Mathf.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance));
            if (updatePosition) transform.position = m_Position;
        }
    }
}
