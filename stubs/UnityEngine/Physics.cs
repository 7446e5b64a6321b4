// Stand-in for Unity's physics (colliders as world-axis-aligned boxes and vertical spheres/capsules, Rigidbody, raycasts, triggers) and NavMeshAgent, plain, for the console host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        internal Vector3 m_Point, m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        internal bool Live { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; } }

        // World shape: an axis-aligned box (min, max) or a vertical segment (a, b) swept by radius.
        internal virtual bool IsBox { get { return false; } }
        internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; }
        internal virtual void Segment(out Vector3 a, out Vector3 b, out float radius) { a = b = Vector3.zero; radius = 0; }

        protected float HorizontalScale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.z)); } }

        internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit { m_Collider = this };
            float t;
            Vector3 n;
            if (IsBox)
            {
                Vector3 min, max;
                Box(out min, out max);
                if (!Physics.RayBox(ray, min, max, out t, out n)) return false;
            }
            else
            {
                Vector3 a, b;
                float r;
                Segment(out a, out b, out r);
                if (!Physics.RayCapsule(ray, a, b, r, out t, out n)) return false;
            }
            if (t > maxDistance) return false;
            hit.m_Distance = t; hit.m_Point = ray.GetPoint(t); hit.m_Normal = n;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool IsBox { get { return true; } }
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            min = Vector3.one * float.MaxValue; max = -min;
            for (int i = 0; i < 8; i++)
            {
                // Unity's BoxCollider is an oriented box; this stub takes the world axis-aligned
                // bounds of the eight transformed corners, so a rotated box collides over a larger
                // region: a unit cube turned 45° about y spans about 1.41 along x and z.
                Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                min = Vector3.Min(min, corner); max = Vector3.Max(max, corner);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            a = b = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s.y), HorizontalScale);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            // Unity's CapsuleCollider has a direction axis and turns with its transform; this stub
            // has no direction field and always stands the capsule along world up, using only the
            // y scale for its height.
            Vector3 c = transform.TransformPoint(center);
            r = radius * HorizontalScale;
            float half = Math.Max(0, height * 0.5f * Math.Abs(transform.lossyScale.y) - r);
            a = c - Vector3.up * half; b = c + Vector3.up * half;
        }
    }

    public class CharacterJoint : Component { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;
        public Vector3 centerOfMass;
        public float maxAngularVelocity = 7f;
        public float maxDepenetrationVelocity = 1e10f;

        /// <summary>
        /// Unity applies MovePosition and MoveRotation during the next physics step; this stub sets
        /// the transform at once.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            Vector3 move = velocity * dt;
            if (detectCollisions && move != Vector3.zero)
            {
                const float skin = 0.01f;
                var ray = new Ray(transform.position - move.normalized * skin, move);
                Collider[] own = GetComponentsInChildren<Collider>();
                foreach (RaycastHit hit in Physics.RaycastAll(ray, move.magnitude + skin).OrderBy(h => h.distance))
                {
                    if (hit.collider.isTrigger || own.Contains(hit.collider)) continue;
                    move = move.normalized * Math.Max(0, hit.distance - skin);
                    velocity -= Vector3.Project(velocity, hit.normal);
                    break;
                }
            }
            transform.position += move;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in Engine.objects.ToList())
                if (go.activeInHierarchy) foreach (T c in go.GetComponents<T>()) yield return c;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live<Collider>())
            {
                RaycastHit hit;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                if (c.Raycast(ray, maxDistance, out hit)) hits.Add(hit);
            }
            return hits.ToArray();
        }

        /// <summary>
        /// Unlike Unity, whose raycasts do not detect a collider the ray starts inside, an origin
        /// inside the box gives a hit at t = 0 with the normal opposite the ray direction.
        /// </summary>
        internal static bool RayBox(Ray ray, Vector3 min, Vector3 max, out float t, out Vector3 normal)
        {
            float tmin = 0, tmax = float.MaxValue;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) { t = 0; return false; } continue; }
                float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d, side = -1;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; side = 1; }
                if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = side; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { t = 0; return false; }
            }
            t = tmin;
            if (normal == Vector3.zero) normal = -ray.direction;
            return true;
        }

        // Ray against the vertical capsule a..b (a below b) of radius r.
        internal static bool RayCapsule(Ray ray, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal)
        {
            t = float.MaxValue;
            normal = Vector3.zero;
            Vector3 o = ray.origin, d = ray.direction;
            float ox = o.x - a.x, oz = o.z - a.z;
            float qa = d.x * d.x + d.z * d.z, qb = ox * d.x + oz * d.z, qc = ox * ox + oz * oz - r * r;
            // As with the box, a ray starting inside the capsule hits at distance 0, which Unity's
            // raycasts would not report.
            if (qc <= 0 && o.y >= a.y && o.y <= b.y) { t = 0; normal = -d; return true; }
            if (qa > 1e-12f)
            {
                float disc = qb * qb - qa * qc;
                if (disc >= 0)
                {
                    float tc = (-qb - (float)Math.Sqrt(disc)) / qa;
                    float y = o.y + d.y * tc;
                    if (tc >= 0 && y >= a.y && y <= b.y) { t = tc; Vector3 p = ray.GetPoint(tc); normal = new Vector3(p.x - a.x, 0, p.z - a.z).normalized; }
                }
            }
            foreach (Vector3 c in new[] { a, b })
            {
                Vector3 oc = o - c;
                float sb = Vector3.Dot(oc, d), sc = oc.sqrMagnitude - r * r, disc = sb * sb - sc;
                if (disc < 0) continue;
                float ts = -sb - (float)Math.Sqrt(disc);
                if (ts < 0) ts = sc <= 0 ? 0 : float.MaxValue;
                if (ts < t) { t = ts; normal = (ray.GetPoint(ts) - c).normalized; }
            }
            return t < float.MaxValue;
        }

        static bool Overlap(Collider x, Collider y)
        {
            Vector3 min, max, a, b, c, e;
            float r, s;
            if (x.IsBox && y.IsBox)
            {
                Vector3 min2, max2;
                x.Box(out min, out max); y.Box(out min2, out max2);
                return min.x <= max2.x && max.x >= min2.x && min.y <= max2.y && max.y >= min2.y && min.z <= max2.z && max.z >= min2.z;
            }
            if (x.IsBox || y.IsBox)
            {
                (x.IsBox ? x : y).Box(out min, out max);
                (x.IsBox ? y : x).Segment(out a, out b, out r);
                float dx = Math.Max(0, Math.Max(min.x - a.x, a.x - max.x)), dz = Math.Max(0, Math.Max(min.z - a.z, a.z - max.z));
                float dy = Math.Max(0, Math.Max(min.y - b.y, a.y - max.y));
                return dx * dx + dy * dy + dz * dz <= r * r;
            }
            x.Segment(out a, out b, out r);
            y.Segment(out c, out e, out s);
            float hx = a.x - c.x, hz = a.z - c.z, gy = Math.Max(0, Math.Max(c.y - b.y, a.y - e.y));
            return hx * hx + hz * hz + gy * gy <= (r + s) * (r + s);
        }

        // One fixed step: rigidbodies move, then OnTriggerEnter/OnTriggerExit for pairs that started or stopped
        // overlapping (a trigger and another collider, one of them with a Rigidbody; sent to both objects).
        internal static void Simulate(float dt)
        {
            // Only enter and exit messages are sent: unlike Unity, this step sends no
            // OnTriggerStay and no OnCollision messages.
            foreach (Rigidbody rb in Live<Rigidbody>()) rb.Simulate(dt);
            Collider[] live = Live<Collider>().Where(c => c.enabled).ToArray();
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider x = live[i], y = live[j];
                    if (!x.isTrigger && !y.isTrigger) continue;
                    Rigidbody rx = x.attachedRigidbody, ry = y.attachedRigidbody;
                    if ((rx == null && ry == null) || (rx != null && rx == ry)) continue;
                    if (Overlap(x, y)) now[((long)x.GetInstanceID() << 32) | (uint)y.GetInstanceID()] = new KeyValuePair<Collider, Collider>(x, y);
                }
            foreach (var pair in now) if (!s_Touching.ContainsKey(pair.Key)) Send(pair.Value, "OnTriggerEnter");
            foreach (var pair in s_Touching)
                if (!now.ContainsKey(pair.Key) && pair.Value.Key.Live && pair.Value.Value.Live) Send(pair.Value, "OnTriggerExit");
            s_Touching = now;
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            foreach (MonoBehaviour mb in pair.Key.gameObject.GetComponents<MonoBehaviour>()) Engine.SendToBehaviour(mb, message, pair.Value);
            foreach (MonoBehaviour mb in pair.Value.gameObject.GetComponents<MonoBehaviour>()) Engine.SendToBehaviour(mb, message, pair.Key);
        }

        internal static void Reset() { s_Touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }
    }

    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        internal NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get { return m_Status; } }
    }

    // Walks straight toward its destination at its speed, facing where it goes.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [NonSerialized] Vector3? m_Destination;

        /// <summary>
        /// Unity reports whether the agent is placed on a baked NavMesh; here any active, enabled
        /// agent counts as on it, and SetDestination and Warp always return true.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool SetDestination(Vector3 target) { m_Destination = target; return true; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (m_Destination.HasValue)
                {
                    p.m_Corners = new[] { transform.position, m_Destination.Value };
                    p.m_Status = NavMeshPathStatus.PathComplete;
                }
                return p;
            }
        }

        internal static void StepAll(float dt)
        {
            foreach (GameObject go in Engine.objects.ToList())
                if (go.activeInHierarchy)
                    foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
                    {
                        if (!agent.enabled || !agent.m_Destination.HasValue) continue;
                        // Movement is a straight line at constant speed, with none of the obstacle
                        // avoidance, acceleration or stopping distance of Unity's agent.
                        Vector3 from = agent.transform.position, to = Vector3.MoveTowards(from, agent.m_Destination.Value, agent.speed * dt);
                        Vector3 flat = new Vector3(to.x - from.x, 0, to.z - from.z);
                        if (flat.sqrMagnitude > 1e-8f) agent.transform.rotation = Quaternion.LookRotation(flat);
                        agent.transform.position = to;
                    }
        }
    }
}
