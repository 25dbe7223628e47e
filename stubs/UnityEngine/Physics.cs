// Stand-in for Unity: plain rigid-body physics (Rigidbody, Collider, BoxCollider, SphereCollider,
// Collision, ContactPoint, RaycastHit, Physics; ForceMode is in Enums.cs). Each fixed step the
// engine calls Physics.Simulate: bodies integrate forces, gravity and drag; overlapping colliders
// get OnTriggerEnter/Stay/Exit or OnCollisionEnter/Stay/Exit by name and solid ones are pushed
// apart.
// Raycast, SphereCast and SphereCastAll test rays against the same shapes.
//
// Simplifications (as plain as the game needs):
// - Shapes are boxes (oriented, with the transform's rotation and scale) and spheres (radius times
//   the largest scale). There is no friction, restitution or angular response to contacts.
// - Pairs are only tested when at least one side has a Rigidbody (as Unity: two static colliders
//   never touch). Trigger messages need a Rigidbody on one side (kinematic is enough); collision
//   messages need a non-kinematic Rigidbody on one side.
// - The messages go to the collider's object and, when different, to its Rigidbody's object.
// - A pair that ends because one collider was destroyed ends silently (no Exit message).
// - Raycasts hit triggers too (as Unity 3) and skip colliders that contain the ray's origin.
//   SphereCast tests against shapes grown by the cast radius (a box grows into a bigger box, so
//   its corners are slightly generous) and reports shapes it already touches at distance 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;

        // Forces added since the last fixed step, by how they act.
        internal Vector3 pendingForce;
        internal Vector3 pendingAcceleration;
        internal Vector3 pendingImpulse;
        internal Vector3 pendingVelocityChange;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingForce += force; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingImpulse += force; break;
                case ForceMode.VelocityChange: pendingVelocityChange += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }

        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }

        internal bool IsSimulated
        {
            get { return !destroyed && gameObject != null && !gameObject.destroyed && gameObject.active; }
        }

        internal void ClearForces()
        {
            pendingForce = Vector3.zero;
            pendingAcceleration = Vector3.zero;
            pendingImpulse = Vector3.zero;
            pendingVelocityChange = Vector3.zero;
        }

        internal void Integrate(float dt)
        {
            float m = Math.Max(mass, 1e-7f);
            Vector3 v = velocity;
            v += (pendingForce * (1f / m) + pendingAcceleration) * dt;
            v += pendingImpulse * (1f / m) + pendingVelocityChange;
            if (useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + Math.Max(drag, 0f) * dt);
            velocity = v;
            ClearForces();
            transform.position = transform.position + v * dt;

            Vector3 w = angularVelocity * (1f / (1f + Math.Max(angularDrag, 0f) * dt));
            angularVelocity = w;
            float speed = w.magnitude;
            if (!freezeRotation && speed > 1e-6f)
            {
                // Turn by |w|*dt radians about w's axis.
                float half = speed * dt * 0.5f;
                Vector3 axis = w * ((float)Math.Sin(half) / speed);
                transform.rotation = new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(half)) * transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest one above it.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>Centre of the collider's shape in world space.</summary>
        internal Vector3 worldCenter
        {
            get
            {
                Physics.Shape s;
                return GetShape(out s) ? s.center : transform.position;
            }
        }

        /// <summary>The point on (or in) the collider's shape nearest to the given point.</summary>
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Physics.Shape s;
            // Clamps to the collider's own shape, so a sphere or a turned box gives a point on its
            // true surface. Unity clamps to the collider's axis-aligned bounding box instead,
            // which gives different points near the corners of that box. A collider with no shape
            // gives its transform's position here.
            return GetShape(out s) ? s.ClosestPoint(position) : transform.position;
        }

        internal bool IsLive
        {
            get { return enabled && !destroyed && gameObject != null && !gameObject.destroyed && gameObject.active; }
        }

        /// <summary>The shape in world space; false for a collider without a shape.</summary>
        internal virtual bool GetShape(out Physics.Shape shape)
        {
            shape = default(Physics.Shape);
            // A collider type that does not override this has no shape, so it never touches
            // anything and casts pass through it. In Unity, every collider type has its own
            // geometry.
            return false;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool GetShape(out Physics.Shape shape)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            shape = new Physics.Shape
            {
                isSphere = false,
                center = t.TransformPoint(center),
                axis0 = r * Vector3.right,
                axis1 = r * Vector3.up,
                axis2 = r * Vector3.forward,
                extents = new Vector3(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f, Math.Abs(size.z * s.z) * 0.5f)
            };
            return true;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool GetShape(out Physics.Shape shape)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            shape = new Physics.Shape
            {
                isSphere = true,
                center = t.TransformPoint(center),
                radius = Math.Abs(radius) * scale
            };
            return true;
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_This;
        internal Collider m_Other;

        public Vector3 point { get { return m_Point; } }

        /// <summary>Points away from the other collider, towards the one receiving the message.</summary>
        public Vector3 normal { get { return m_Normal; } }

        public Collider thisCollider { get { return m_This; } }
        public Collider otherCollider { get { return m_Other; } }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other side of the contact.</summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];
        internal Vector3 m_RelativeVelocity;

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Rigidbody; } }

        /// <summary>The object hit: the other collider's Rigidbody object if it has one, else the collider's.</summary>
        public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }

        public ContactPoint[] contacts { get { return m_Contacts; } }

        /// <summary>The receiver's velocity relative to the other body.</summary>
        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        /// <summary>The Rigidbody's transform if the collider hit has one, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
    }

    public sealed class Physics
    {
        public const int kIgnoreRaycastLayer = 1 << 2;
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int kDefaultRaycastLayers = ~(1 << 2);
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int kAllLayers = ~0;
        public const int AllLayers = ~0;

        private static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);

        private static Vector3 gravityValue = defaultGravity;

        public static Vector3 gravity
        {
            get { return gravityValue; }
            set { gravityValue = value; }
        }

        private static readonly HashSet<long> ignoredPairs = new HashSet<long>();
        private static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

        private sealed class Contact
        {
            public Collider a, b;
            public bool trigger;
            public Vector3 normal;   // from b towards a
            public Vector3 point;
            public Vector3 relativeVelocity; // a's velocity minus b's
        }

        // ---- the shapes ----

        /// <summary>A collider's shape in world space: an oriented box or a sphere.</summary>
        internal struct Shape
        {
            public bool isSphere;
            public Vector3 center;
            public float radius;
            public Vector3 axis0, axis1, axis2; // unit axes of a box
            public Vector3 extents;             // half sizes of a box along its axes

            public Vector3 Axis(int i) { return i == 0 ? axis0 : i == 1 ? axis1 : axis2; }

            public Vector3 ClosestPoint(Vector3 p)
            {
                if (isSphere)
                {
                    Vector3 d = p - center;
                    float m = d.magnitude;
                    return m <= radius ? p : center + d * (radius / m);
                }
                Vector3 q = center;
                Vector3 rel = p - center;
                for (int i = 0; i < 3; i++)
                {
                    float e = extents[i];
                    float k = Math.Max(-e, Math.Min(e, Vector3.Dot(rel, Axis(i))));
                    q += Axis(i) * k;
                }
                return q;
            }

            public Shape Grown(float r)
            {
                Shape s = this;
                if (isSphere) s.radius += r;
                else s.extents += new Vector3(r, r, r);
                return s;
            }

            public bool Contains(Vector3 p)
            {
                if (isSphere) return (p - center).sqrMagnitude < radius * radius;
                Vector3 rel = p - center;
                for (int i = 0; i < 3; i++)
                    if (Math.Abs(Vector3.Dot(rel, Axis(i))) >= extents[i]) return false;
                return true;
            }

            /// <summary>Where the ray origin + t*dir (dir of unit length) enters the shape, for t >= 0.</summary>
            public bool RayEnter(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
            {
                t = 0f;
                normal = -dir;
                if (isSphere)
                {
                    Vector3 oc = origin - center;
                    float b = Vector3.Dot(oc, dir);
                    float c = oc.sqrMagnitude - radius * radius;
                    float disc = b * b - c;
                    if (disc < 0f) return false;
                    float sq = (float)Math.Sqrt(disc);
                    float t0 = -b - sq;
                    if (t0 < 0f) return false;
                    t = t0;
                    normal = (origin + dir * t - center).normalized;
                    return true;
                }
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int enterAxis = -1;
                float enterSign = 0f;
                Vector3 rel = origin - center;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 ax = Axis(i);
                    float o = Vector3.Dot(rel, ax);
                    float d = Vector3.Dot(dir, ax);
                    float e = extents[i];
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < -e || o > e) return false;
                        continue;
                    }
                    float t1 = (-e - o) / d, t2 = (e - o) / d;
                    float sign = -1f; // entering through the -e face
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                    if (t1 > tmin) { tmin = t1; enterAxis = i; enterSign = sign; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                if (enterAxis < 0 || tmin < 0f) return false;
                t = tmin;
                normal = Axis(enterAxis) * enterSign;
                return true;
            }
        }

        /// <summary>
        /// Whether a and b overlap; normal is the unit direction that pushes a out of b, depth how far.
        /// </summary>
        internal static bool Overlap(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up;
            depth = 0f;
            point = a.center;
            if (a.isSphere && b.isSphere)
            {
                Vector3 d = a.center - b.center;
                float dist = d.magnitude;
                float sum = a.radius + b.radius;
                if (dist >= sum) return false;
                normal = dist > 1e-6f ? d * (1f / dist) : Vector3.up;
                depth = sum - dist;
                point = b.center + normal * (b.radius - depth * 0.5f);
                return true;
            }
            if (!a.isSphere && b.isSphere)
            {
                bool hit = BoxSphere(a, b, out normal, out depth, out point);
                normal = -normal;
                return hit;
            }
            if (a.isSphere && !b.isSphere) return BoxSphere(b, a, out normal, out depth, out point);
            return BoxBox(a, b, out normal, out depth, out point);
        }

        // normal points from the box to the sphere.
        private static bool BoxSphere(Shape box, Shape sphere, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up;
            depth = 0f;
            point = box.center;
            Vector3 rel = sphere.center - box.center;
            bool inside = true;
            int nearest = 0;
            float nearestGap = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float d = Vector3.Dot(rel, box.Axis(i));
                float gap = box.extents[i] - Math.Abs(d);
                if (gap < 0f) inside = false;
                if (gap < nearestGap) { nearestGap = gap; nearest = i; }
            }
            if (inside)
            {
                float d = Vector3.Dot(rel, box.Axis(nearest));
                normal = box.Axis(nearest) * (d >= 0f ? 1f : -1f);
                depth = sphere.radius + nearestGap;
                point = sphere.center + normal * nearestGap;
                return true;
            }
            Vector3 q = box.ClosestPoint(sphere.center);
            Vector3 diff = sphere.center - q;
            float dist = diff.magnitude;
            if (dist >= sphere.radius) return false;
            normal = dist > 1e-6f ? diff * (1f / dist) : Vector3.up;
            depth = sphere.radius - dist;
            point = q;
            return true;
        }

        // Separating axis test of two oriented boxes; normal points from b to a.
        private static bool BoxBox(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up;
            depth = float.PositiveInfinity;
            point = a.center;
            Vector3 between = a.center - b.center;
            float best = float.PositiveInfinity;
            for (int k = 0; k < 15; k++)
            {
                Vector3 axis;
                bool edge = k >= 6;
                if (k < 3) axis = a.Axis(k);
                else if (k < 6) axis = b.Axis(k - 3);
                else
                {
                    axis = Vector3.Cross(a.Axis((k - 6) / 3), b.Axis((k - 6) % 3));
                    float len = axis.magnitude;
                    if (len < 1e-5f) continue;
                    axis *= 1f / len;
                }
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += a.extents[i] * Math.Abs(Vector3.Dot(a.Axis(i), axis));
                    rb += b.extents[i] * Math.Abs(Vector3.Dot(b.Axis(i), axis));
                }
                float dist = Vector3.Dot(between, axis);
                float overlap = ra + rb - Math.Abs(dist);
                if (overlap <= 0f) return false;
                // Face axes win ties, so resting boxes separate along a face normal.
                float score = edge ? overlap * 1.05f + 1e-4f : overlap;
                if (score < best)
                {
                    best = score;
                    depth = overlap;
                    normal = dist >= 0f ? axis : -axis;
                }
            }
            point = (b.ClosestPoint(a.center) + a.ClosestPoint(b.center)) * 0.5f;
            return true;
        }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            List<RaycastHit> hits = Cast(origin, 0f, direction, distance, layerMask, false);
            hitInfo = default(RaycastHit);
            if (hits.Count == 0) return false;
            hitInfo = hits[0];
            return true;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            List<RaycastHit> hits = Cast(origin, radius, direction, distance, layerMask, false);
            hitInfo = default(RaycastHit);
            if (hits.Count == 0) return false;
            hitInfo = hits[0];
            return true;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance)
        {
            return Cast(origin, radius, direction, distance, DefaultRaycastLayers, true).ToArray();
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
        {
            return Cast(origin, radius, direction, distance, layerMask, true).ToArray();
        }

        /// <summary>Hits along the ray (a swept sphere when radius > 0), nearest first; only the nearest unless all.</summary>
        private static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask, bool all)
        {
            var hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-9f || distance < 0f || float.IsNaN(distance)) return hits;
            Vector3 dir = direction * (1f / len);
            foreach (Collider c in LiveColliders())
            {
                int layer = c.gameObject.layer;
                if (layer < 0 || layer > 31 || ((1 << layer) & layerMask) == 0) continue;
                Shape shape;
                if (!c.GetShape(out shape)) continue;
                RaycastHit hit;
                if (!CastOne(shape, origin, radius, dir, distance, out hit)) continue;
                hit.m_Collider = c;
                hits.Add(hit);
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            if (!all && hits.Count > 1) hits.RemoveRange(1, hits.Count - 1);
            return hits;
        }

        private static bool CastOne(Shape shape, Vector3 origin, float radius, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (radius > 0f)
            {
                Shape grown = shape.Grown(radius);
                // SphereCast and SphereCastAll both report a shape the sphere already touches, at
                // distance 0 and with the shape's nearest point. In Unity, SphereCast skips
                // colliders the sphere overlaps at the start, and SphereCastAll reports them with
                // a zero point.
                if (grown.Contains(origin))
                {
                    // Already touching at the start: reported at distance 0 when the sphere
                    // really touches the shape.
                    Vector3 q = shape.ClosestPoint(origin);
                    if ((q - origin).magnitude > radius) return false;
                    hit.point = q;
                    hit.normal = -dir;
                    hit.distance = 0f;
                    return true;
                }
                float t;
                Vector3 n;
                if (!grown.RayEnter(origin, dir, out t, out n) || t > maxDistance) return false;
                Vector3 c = origin + dir * t;
                hit.point = shape.ClosestPoint(c);
                hit.normal = n;
                hit.distance = t;
                return true;
            }
            else
            {
                float t;
                Vector3 n;
                if (!shape.RayEnter(origin, dir, out t, out n) || t > maxDistance) return false;
                hit.point = origin + dir * t;
                hit.normal = n;
                hit.distance = t;
                return true;
            }
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        /// <summary>Stops (or resumes) contacts between the two colliders; a null collider is ignored.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            long key = PairKey(collider1, collider2);
            if (ignore) ignoredPairs.Add(key);
            else ignoredPairs.Remove(key);
        }

        // ---- the fixed step ----

        private static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            if (x > y) { int t = x; x = y; y = t; }
            return ((long)x << 32) | (uint)y;
        }

        private static List<Collider> LiveColliders()
        {
            return Engine.AllComponents<Collider>().Where(c => c.IsLive).ToList();
        }

        private static bool IsDynamic(Rigidbody rb) { return rb != null && !rb.isKinematic && rb.IsSimulated; }

        /// <summary>One fixed step: moves the bodies, then finds and answers the contacts.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Engine.AllComponents<Rigidbody>())
            {
                if (!rb.IsSimulated) continue;
                if (rb.isKinematic) { rb.ClearForces(); continue; }
                rb.Integrate(dt);
            }

            List<Collider> colliders = LiveColliders();
            var bodies = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders)
            {
                Rigidbody rb = c.attachedRigidbody;
                bodies[c] = rb != null && rb.IsSimulated ? rb : null;
            }
            var shapes = new Dictionary<Collider, Shape>();
            var current = new Dictionary<long, Contact>();

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[a], rb = bodies[b];
                    if (ra == null && rb == null) continue;           // two static colliders
                    if (ra != null && ra == rb) continue;            // parts of one body
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !IsDynamic(ra) && !IsDynamic(rb)) continue;
                    long key = PairKey(a, b);
                    if (ignoredPairs.Contains(key)) continue;

                    Shape sa, sb;
                    if (!ShapeOf(a, shapes, out sa) || !ShapeOf(b, shapes, out sb)) continue;
                    Vector3 normal, point;
                    float depth;
                    if (!Overlap(sa, sb, out normal, out depth, out point)) continue;

                    var contact = new Contact { a = a, b = b, trigger = trigger, normal = normal, point = point };
                    contact.relativeVelocity = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
                    current[key] = contact;
                    if (!trigger) Separate(a, ra, b, rb, normal, depth, shapes);
                }
            }

            // Messages go out after all contacts are known, as the receivers may move or destroy things.
            var messages = new List<KeyValuePair<string, Contact>>();
            foreach (var pair in current)
            {
                string kind = contacts.ContainsKey(pair.Key) ? "Stay" : "Enter";
                messages.Add(new KeyValuePair<string, Contact>(kind, pair.Value));
            }
            foreach (var pair in contacts)
            {
                if (current.ContainsKey(pair.Key)) continue;
                Contact old = pair.Value;
                if (old.a.destroyed || old.b.destroyed || old.a.gameObject.destroyed || old.b.gameObject.destroyed) continue;
                messages.Add(new KeyValuePair<string, Contact>("Exit", old));
            }
            contacts = current;

            foreach (var m in messages) Send(m.Key, m.Value);
        }

        private static bool ShapeOf(Collider c, Dictionary<Collider, Shape> cache, out Shape shape)
        {
            if (cache.TryGetValue(c, out shape)) return true;
            if (!c.GetShape(out shape)) return false;
            cache[c] = shape;
            return true;
        }

        // Pushes the moving side(s) out along normal (from b to a) and takes away the velocity into the contact.
        private static void Separate(Collider a, Rigidbody ra, Collider b, Rigidbody rb, Vector3 normal, float depth, Dictionary<Collider, Shape> shapes)
        {
            bool da = IsDynamic(ra), db = IsDynamic(rb);
            float wa = da ? 1f / Math.Max(ra.mass, 1e-7f) : 0f;
            float wb = db ? 1f / Math.Max(rb.mass, 1e-7f) : 0f;
            float total = wa + wb;
            if (total <= 0f) return;
            if (da)
            {
                ra.transform.position = ra.transform.position + normal * (depth * wa / total);
                float into = Vector3.Dot(ra.velocity, normal);
                if (into < 0f) ra.velocity = ra.velocity - normal * into;
                Forget(ra, shapes);
            }
            if (db)
            {
                rb.transform.position = rb.transform.position - normal * (depth * wb / total);
                float into = Vector3.Dot(rb.velocity, -normal);
                if (into < 0f) rb.velocity = rb.velocity + normal * into;
                Forget(rb, shapes);
            }
        }

        // A body moved: the cached shapes of its colliders are stale.
        private static void Forget(Rigidbody body, Dictionary<Collider, Shape> shapes)
        {
            foreach (Collider c in shapes.Keys.ToList())
                if (c.attachedRigidbody == body) shapes.Remove(c);
        }

        private static void Send(string kind, Contact contact)
        {
            if (contact.trigger)
            {
                string method = "OnTrigger" + kind;
                Deliver(contact.a, method, contact.b);
                Deliver(contact.b, method, contact.a);
            }
            else
            {
                string method = "OnCollision" + kind;
                Deliver(contact.a, method, MakeCollision(contact.a, contact.b, contact.normal, contact.point, contact.relativeVelocity));
                Deliver(contact.b, method, MakeCollision(contact.b, contact.a, -contact.normal, contact.point, -contact.relativeVelocity));
            }
        }

        private static Collision MakeCollision(Collider self, Collider other, Vector3 normal, Vector3 point, Vector3 relativeVelocity)
        {
            var collision = new Collision
            {
                m_Collider = other,
                m_Rigidbody = other.attachedRigidbody,
                m_RelativeVelocity = relativeVelocity
            };
            // There is always exactly one contact point, placed between the two shapes. Unity can
            // report several contact points for one collision, such as a box resting flat on
            // another.
            collision.m_Contacts = new[]
            {
                new ContactPoint { m_Point = point, m_Normal = normal, m_This = self, m_Other = other }
            };
            return collision;
        }

        // To the collider's object and, when it is another one, to its Rigidbody's object.
        private static void Deliver(Collider receiver, string method, object arg)
        {
            if (receiver.destroyed) return;
            GameObject own = receiver.gameObject;
            if (own != null && !own.destroyed && own.active) own.SendMessage(method, arg);
            Rigidbody rb = receiver.attachedRigidbody;
            if (rb != null && rb.gameObject != own && !rb.gameObject.destroyed && rb.gameObject.active)
                rb.gameObject.SendMessage(method, arg);
        }

        /// <summary>Forgets contacts, ignored pairs and gravity changes (for a fresh run).</summary>
        internal static void Reset()
        {
            ignoredPairs.Clear();
            contacts = new Dictionary<long, Contact>();
            gravityValue = defaultGravity;
        }
    }
}
