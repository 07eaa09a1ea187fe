// Stand-in for Unity's physics, kept plain: rigid bodies integrate gravity, forces and velocity;
// box, sphere and mesh colliders are axis-aligned boxes in world space; solid contacts push a
// body out and send OnCollisionEnter/Stay/Exit; trigger overlaps send OnTriggerEnter/Exit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force, Acceleration, Impulse, VelocityChange
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        internal Vector3 _force;
        internal bool _hasMove;
        internal Vector3 _movePosition;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    _force = _force + force / mass;
                    break;
                case ForceMode.Acceleration:
                    _force = _force + force;
                    break;
                case ForceMode.Impulse:
                    velocity = velocity + force / mass;
                    break;
                default:
                    velocity = velocity + force;
                    break;
            }
        }

        public void MovePosition(Vector3 position)
        {
            _hasMove = true;
            _movePosition = position;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        [SerializeField] internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal bool Live
        {
            get { return IsAlive && _enabled && gameObject.activeInHierarchy; }
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        /// <summary>World axis-aligned box of a local box, through the transform's rotation and scale.</summary>
        internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(localSize.x * s.x, localSize.y * s.y, localSize.z * s.z) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = Abs(r * new Vector3(half.x, 0, 0));
            Vector3 ay = Abs(r * new Vector3(0, half.y, 0));
            Vector3 az = Abs(r * new Vector3(0, 0, half.z));
            return new Bounds(transform.TransformPoint(localCenter), (ax + ay + az) * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBox(center, size); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Vector3 meshSize = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBox(Vector3.zero, meshSize); }
        }
    }

    public class Collision
    {
        internal Collider _collider;
        internal Vector3 _normal;

        public GameObject gameObject
        {
            // This stub always gives the other collider's own object; Unity gives the object of
            // that collider's attached Rigidbody when it has one, and the collider's object
            // otherwise.
            get { return _collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        internal Collider _collider;

        public Collider collider
        {
            get { return _collider; }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Contact = 0.001f;

        static HashSet<long> _contacts = new HashSet<long>();
        static HashSet<long> _triggers = new HashSet<long>();
        static Dictionary<long, Collider[]> _pairs = new Dictionary<long, Collider[]>();

        internal static void ResetAll()
        {
            _contacts = new HashSet<long>();
            _triggers = new HashSet<long>();
            _pairs = new Dictionary<long, Collider[]>();
        }

        static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in Engine.AllComponents())
            {
                if (c is Collider col && col.Live)
                {
                    list.Add(col);
                }
            }
            return list;
        }

        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Component c in Engine.AllComponents())
            {
                if (c is Rigidbody rb && rb.gameObject.activeInHierarchy)
                {
                    bodies.Add(rb);
                }
            }
            foreach (Rigidbody rb in bodies)
            {
                if (rb._hasMove)
                {
                    rb.transform.position = rb._movePosition;
                    rb._hasMove = false;
                }
                if (rb.isKinematic)
                {
                    rb._force = Vector3.zero;
                    continue;
                }
                Vector3 v = rb.velocity + rb._force * dt;
                if (rb.useGravity)
                {
                    v = v + gravity * dt;
                }
                if (rb.drag > 0)
                {
                    v = v * Mathf.Clamp01(1f - rb.drag * dt);
                }
                rb._force = Vector3.zero;
                rb.velocity = v;
                rb.transform.position = rb.transform.position + v * dt;
            }

            List<Collider> colliders = LiveColliders();
            HashSet<long> contacts = new HashSet<long>();
            HashSet<long> triggers = new HashSet<long>();
            Dictionary<long, Vector3> normals = new Dictionary<long, Vector3>();
            foreach (Rigidbody rb in bodies)
            {
                if (rb.isKinematic)
                {
                    continue;
                }
                foreach (Collider own in colliders)
                {
                    if (own.isTrigger || own.attachedRigidbody != rb)
                    {
                        continue;
                    }
                    foreach (Collider other in colliders)
                    {
                        if (other.isTrigger || other.attachedRigidbody == rb)
                        {
                            continue;
                        }
                        Bounds a = own.bounds;
                        Bounds b = other.bounds;
                        Vector3 push = Vector3.zero;
                        if (!Overlap(a, b, -Contact, ref push))
                        {
                            continue;
                        }
                        long key = Key(own, other);
                        contacts.Add(key);
                        _pairs[key] = new Collider[] { own, other };
                        Vector3 n = push.normalized;
                        normals[key] = n;
                        if (push.sqrMagnitude > 0)
                        {
                            rb.transform.position = rb.transform.position + push;
                            float into = Vector3.Dot(rb.velocity, n);
                            if (into < 0)
                            {
                                rb.velocity = rb.velocity - n * into;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    Rigidbody ra = a.attachedRigidbody;
                    Rigidbody rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb))
                    {
                        continue;
                    }
                    Vector3 push = Vector3.zero;
                    if (Overlap(a.bounds, b.bounds, 0, ref push))
                    {
                        long key = Key(a, b);
                        triggers.Add(key);
                        _pairs[key] = new Collider[] { a, b };
                    }
                }
            }

            foreach (long key in contacts)
            {
                Collider[] p = _pairs[key];
                string msg = _contacts.Contains(key) ? "OnCollisionStay" : "OnCollisionEnter";
                SendCollision(p[0], p[1], msg, normals[key]);
                SendCollision(p[1], p[0], msg, -normals[key]);
            }
            foreach (long key in _contacts)
            {
                if (!contacts.Contains(key) && _pairs.TryGetValue(key, out Collider[] p))
                {
                    SendCollision(p[0], p[1], "OnCollisionExit", Vector3.zero);
                    SendCollision(p[1], p[0], "OnCollisionExit", Vector3.zero);
                }
            }
            // No OnTriggerStay is ever sent for a pair that keeps overlapping, unlike Unity, which
            // sends it on every physics step of the overlap.
            foreach (long key in triggers)
            {
                if (!_triggers.Contains(key))
                {
                    Collider[] p = _pairs[key];
                    SendTrigger(p[0], p[1], "OnTriggerEnter");
                    SendTrigger(p[1], p[0], "OnTriggerEnter");
                }
            }
            foreach (long key in _triggers)
            {
                if (!triggers.Contains(key) && _pairs.TryGetValue(key, out Collider[] p))
                {
                    SendTrigger(p[0], p[1], "OnTriggerExit");
                    SendTrigger(p[1], p[0], "OnTriggerExit");
                }
            }
            _contacts = contacts;
            _triggers = triggers;
        }

        static void SendCollision(Collider self, Collider other, string msg, Vector3 normal)
        {
            if (self == null || other == null)
            {
                return;
            }
            Collision c = new Collision();
            c._collider = other;
            c._normal = normal;
            Rigidbody body = self.attachedRigidbody;
            GameObject target = body != null ? body.gameObject : self.gameObject;
            Engine.SendToObject(target, msg, new object[] { c });
        }

        static void SendTrigger(Collider self, Collider other, string msg)
        {
            if (self == null || other == null)
            {
                return;
            }
            Engine.SendToObject(self.gameObject, msg, new object[] { other });
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.SendToObject(body.gameObject, msg, new object[] { other });
            }
        }

        /// <summary>True when the boxes overlap by more than the margin; push moves a out of b
        /// along the axis of least penetration.</summary>
        static bool Overlap(Bounds a, Bounds b, float margin, ref Vector3 push)
        {
            float dx = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
            float dy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
            float dz = Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z);
            if (dx <= margin || dy <= margin || dz <= margin)
            {
                return false;
            }
            if (dx <= 0 || dy <= 0 || dz <= 0)
            {
                push = Vector3.zero;
                if (dy <= 0) push.y = a.center.y >= b.center.y ? 1e-6f : -1e-6f;
                else if (dx <= 0) push.x = a.center.x >= b.center.x ? 1e-6f : -1e-6f;
                else push.z = a.center.z >= b.center.z ? 1e-6f : -1e-6f;
                return true;
            }
            // The shortest move that takes a out of b: on each axis, out through the nearer face.
            float px = Out(a.min.x, a.max.x, b.min.x, b.max.x);
            float py = Out(a.min.y, a.max.y, b.min.y, b.max.y);
            float pz = Out(a.min.z, a.max.z, b.min.z, b.max.z);
            if (Math.Abs(py) <= Math.Abs(px) && Math.Abs(py) <= Math.Abs(pz))
            {
                push = new Vector3(0, py, 0);
            }
            else if (Math.Abs(px) <= Math.Abs(pz))
            {
                push = new Vector3(px, 0, 0);
            }
            else
            {
                push = new Vector3(0, 0, pz);
            }
            return true;
        }

        static float Out(float aMin, float aMax, float bMin, float bMax)
        {
            float up = bMax - aMin;
            float down = aMax - bMin;
            return up <= down ? up : -down;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in LiveColliders())
            {
                float d;
                if (c.bounds.IntersectRay(new Ray(origin, dir), out d) && d <= maxDistance)
                {
                    RaycastHit h = new RaycastHit();
                    h._collider = c;
                    h.distance = d;
                    h.point = origin + dir * d;
                    // The normal here is always the reversed ray direction; Unity gives the normal
                    // of the surface that was hit.
                    h.normal = -dir;
                    hits.Add(h);
                }
            }
            return hits.ToArray();
        }
    }
}
