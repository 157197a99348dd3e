// Stand-in for UnityEngine's physics (the engine is not available here): box and sphere colliders, rigidbodies moved by their velocity, queries, trigger and collision messages; no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1 }

    // A plain Collider is a box one unit on a side, scaled by its transform.
    public class Collider : Component
    {
        public Collider() => Physics.Hook();

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Live => IsAlive && enabled && gameObject.activeInHierarchy && !gameObject.IsAsset;

        internal virtual Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
                for (int i = 1; i < 8; i++) b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
                return b;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        /// <summary>
        /// Measures to the world-aligned box around the collider, so for a rotated box
        /// OverlapSphere reaches farther than in Unity, which tests the exact shape.
        /// </summary>
        internal virtual float DistanceTo(Vector3 point) => Vector3.Distance(point, bounds.ClosestPoint(point));

        internal virtual bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            var o = transform.InverseTransformPoint(ray.origin);
            var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0; float sign = 1f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < -0.5f || o[i] > 0.5f) { distance = 0f; normal = default; return false; } continue; }
                float t1 = (-0.5f - o[i]) / d[i], t2 = (0.5f - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Mathf.Min(tmax, t2);
            }
            var n = Vector3.zero; n[axis] = sign;
            normal = transform.rotation * n;
            distance = tmin;
            return tmin >= 0f && tmin <= tmax;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        Vector3 WorldCenter => transform.position;
        float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }

        internal override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));

        internal override float DistanceTo(Vector3 point) => Mathf.Max(0f, Vector3.Distance(point, WorldCenter) - WorldRadius);

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            var oc = ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - c;
            distance = -b - Mathf.Sqrt(Mathf.Max(0f, disc));
            normal = (ray.GetPoint(distance) - WorldCenter).normalized;
            return c > 0f && disc >= 0f && distance >= 0f;
        }
    }

    /// <summary>
    /// Behaves as the plain unit box here and has no Move; Unity's CharacterController is a capsule
    /// that moves itself through Move.
    /// </summary>
    public class CharacterController : Collider { }

    public class Rigidbody : Component
    {
        public Rigidbody() => Physics.Hook();

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 inertiaTensor { get; set; } = Vector3.one;

        /// <summary>
        /// Mass is taken as one here; Unity divides the force by the body's mass before adding it
        /// to the velocity.
        /// </summary>
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime; }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var dir = transform.position - explosionPosition;
            float dist = dir.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 0f ? dir / dist : Vector3.up) * (explosionForce * falloff));
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        internal float distance;
        public Collider collider { get; internal set; }
        public Transform transform => collider == null ? null : (collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform);
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4, AllLayers = ~0;
        static readonly Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>();

        static Physics()
        {
            Engine.OnPhysics(Step);
            Engine.OnReset(s_Contacts.Clear);
        }

        internal static void Hook() { }

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            return Engine.s_Components.OfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && (q != QueryTriggerInteraction.Ignore || !c.isTrigger)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool any = false;
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
                if (c.Cast(ray, out float d, out var n) && d <= maxDistance && (!any || d < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
                    any = true;
                }
            return any;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Colliders(layerMask, queryTriggerInteraction).Where(c => c.DistanceTo(position) <= radius).ToArray();

        static void Step()
        {
            // Only velocity moves a body here: gravity is never added, even with useGravity true,
            // and angularVelocity never turns it, whereas Unity applies both each physics step.
            foreach (var rb in Engine.s_Components.OfType<Rigidbody>().ToArray())
                if (rb.IsAlive && !rb.isKinematic && rb.gameObject.activeInHierarchy && !rb.gameObject.IsAsset)
                    rb.transform.position += rb.velocity * Time.deltaTime;

            var live = Engine.s_Components.OfType<Collider>().Where(c => c.Live).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Contact is judged by world-aligned boxes only, so spheres and rotated boxes
                    // touch sooner than in Unity; a kinematic body also yields collision messages
                    // against a collider with no body, which Unity sends only for triggers.
                    if (ra == null && rb == null || ra == rb || !a.bounds.Intersects(b.bounds)) continue;
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            foreach (var pair in now)
            {
                string stage = s_Contacts.ContainsKey(pair.Key) ? "Stay" : "Enter";
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, stage);
                Send(pair.Key.Item2, pair.Key.Item1, pair.Value, stage);
            }
            foreach (var pair in s_Contacts)
                if (!now.ContainsKey(pair.Key) && pair.Key.Item1.Live && pair.Key.Item2.Live)
                {
                    Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
                    Send(pair.Key.Item2, pair.Key.Item1, pair.Value, "Exit");
                }
            s_Contacts.Clear();
            foreach (var pair in now) s_Contacts[pair.Key] = pair.Value;
        }

        static void Send(Collider self, Collider other, bool trigger, string stage)
        {
            if (!self.Live || !other.Live) return;
            object arg = trigger ? other : (object)new Collision(other);
            string message = (trigger ? "OnTrigger" : "OnCollision") + stage;
            var body = self.attachedRigidbody;
            var targets = body != null && body.gameObject != self.gameObject ? new[] { self.gameObject, body.gameObject } : new[] { self.gameObject };
            foreach (var go in targets)
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    var m = Engine.FindMethod(c.GetType(), message, 1);
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
                    Engine.Invoke(c, m, ps.Length == 1 ? new[] { arg } : null, out _);
                }
        }
    }
}
