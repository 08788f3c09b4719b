// Stand-in for the Unity engine: 2D physics with no motion of its own. Bodies, colliders and joints keep
// their values; queries answer from the colliders' world shapes; each fixed step sends trigger and
// collision messages for collider pairs whose bounds start, keep or stop overlapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f, bounciness;
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1, drag, angularDrag = 0.05f, gravityScale = 1;
        public Vector2 velocity, centerOfMass;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType;
        public PhysicsMaterial2D sharedMaterial;
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public Vector2 position { get { return transform.position; } }
        /// <summary>Changes the velocity by the impulse over the mass; nothing moves the body.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // The force is blocked only when both axes are frozen; with one axis frozen, that
            // axis's velocity still changes, unlike Unity, which keeps it still.
            if (mass <= 0 || (constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }
        /// <summary>
        /// Here sleeping just means zero velocity, and WakeUp does nothing; Unity puts a body to
        /// sleep only after it has stayed slow for a while.
        /// </summary>
        public bool IsSleeping() { return velocity == Vector2.zero && angularVelocity == 0; }
        public void WakeUp() { }
        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0; }
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
    }
    public class HingeJoint2D : Joint2D
    {
        public Vector2 anchor, connectedAnchor;
        public bool useMotor, useLimits;
        public JointMotor2D motor;
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        /// <summary>
        /// Nothing sets this in the stub, so it stays zero, and no contact points are kept; Unity
        /// fills both from the bodies in contact.
        /// </summary>
        public Vector2 relativeVelocity { get; internal set; }
    }

    /// <summary>A collider's outline in world space: polygons, circles and open polylines.</summary>
    internal class Shape
    {
        public readonly List<Vector2[]> polygons = new List<Vector2[]>();
        public readonly List<Vector2[]> lines = new List<Vector2[]>();
        public readonly List<KeyValuePair<Vector2, float>> circles = new List<KeyValuePair<Vector2, float>>();

        public Bounds bounds
        {
            get
            {
                List<Vector2> pts = polygons.Concat(lines).SelectMany(p => p).ToList();
                foreach (KeyValuePair<Vector2, float> c in circles) { pts.Add(c.Key - Vector2.one * c.Value); pts.Add(c.Key + Vector2.one * c.Value); }
                if (pts.Count == 0) return new Bounds();
                Bounds b = new Bounds(pts[0], Vector3.zero);
                foreach (Vector2 p in pts) b.Encapsulate(p);
                return b;
            }
        }
        /// <summary>The point of the shape's outline nearest to p, and whether p lies inside the shape.</summary>
        public Vector2 closest(Vector2 p, out bool inside)
        {
            inside = false;
            float best = float.MaxValue;
            Vector2 result = p;
            foreach (KeyValuePair<Vector2, float> c in circles)
            {
                Vector2 d = p - c.Key;
                if (d.magnitude <= c.Value) inside = true;
                Vector2 q = c.Key + (d.sqrMagnitude > 0 ? d.normalized : Vector2.up) * c.Value;
                consider(p, q, ref best, ref result);
            }
            foreach (Vector2[] poly in polygons)
            {
                if (contains(poly, p)) inside = true;
                for (int i = 0; i < poly.Length; i++) consider(p, nearest(poly[i], poly[(i + 1) % poly.Length], p), ref best, ref result);
            }
            foreach (Vector2[] line in lines)
                for (int i = 0; i + 1 < line.Length; i++) consider(p, nearest(line[i], line[i + 1], p), ref best, ref result);
            return result;
        }
        static void consider(Vector2 p, Vector2 q, ref float best, ref Vector2 result)
        {
            float d = (q - p).sqrMagnitude;
            if (d < best) { best = d; result = q; }
        }
        static Vector2 nearest(Vector2 a, Vector2 b, Vector2 p)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
            return a + ab * t;
        }
        static bool contains(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }
        public bool overlapsCircle(Vector2 center, float radius)
        {
            Vector2 q = closest(center, out bool inside);
            return inside || (q - center).magnitude < radius;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger, usedByComposite;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        public Bounds bounds { get { return shape().bounds; } }
        internal abstract Shape shape();
        protected Vector2 world(Vector2 local) { return transform.TransformPoint(local + offset); }
        public bool OverlapPoint(Vector2 point) { shape().closest(point, out bool inside); return inside; }
        /// <summary>Sweeps this collider (as its bounding circle, exact for a circle) along direction.</summary>
        public int Cast(Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, bool ignoreSiblingColliders = true)
        {
            Vector2 center;
            float radius;
            if (this is CircleCollider2D circle) { center = world(Vector2.zero); radius = circle.worldRadius; }
            else { Bounds b = bounds; center = b.center; radius = ((Vector2)b.extents).magnitude; }
            Rigidbody2D body = attachedRigidbody;
            RaycastHit2D[] hits = Physics2D.sweep(center, radius, direction, distance,
                c => c != this && !(ignoreSiblingColliders && (body != null ? c.attachedRigidbody == body : c.gameObject == gameObject)));
            // As Unity reports a collider's cast, the centroid is where the body's origin would be at contact.
            Vector2 origin = body != null ? (Vector2)body.transform.position : (Vector2)transform.position;
            for (int i = 0; i < hits.Length; i++) hits[i].centroid += origin - center;
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape shape()
        {
            Shape s = new Shape();
            Vector2 h = size / 2;
            s.polygons.Add(new[] { world(new Vector2(-h.x, -h.y)), world(new Vector2(h.x, -h.y)), world(new Vector2(h.x, h.y)), world(new Vector2(-h.x, h.y)) });
            return s;
        }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal override Shape shape()
        {
            Shape s = new Shape();
            s.circles.Add(new KeyValuePair<Vector2, float>(world(Vector2.zero), worldRadius));
            return s;
        }
    }
    public class PolygonCollider2D : Collider2D
    {
        public List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
        public Vector2[] points { get { return paths.Count > 0 ? paths[0] : new Vector2[0]; } set { SetPath(0, value); } }
        public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add(new Vector2[0]); while (paths.Count > value) paths.RemoveAt(paths.Count - 1); } }
        public void SetPath(int index, Vector2[] path) { if (index >= pathCount) pathCount = index + 1; paths[index] = (Vector2[])path.Clone(); }
        public Vector2[] GetPath(int index) { return paths[index]; }
        internal override Shape shape()
        {
            Shape s = new Shape();
            foreach (Vector2[] path in paths) if (path.Length > 2) s.polygons.Add(path.Select(world).ToArray());
            return s;
        }
    }
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override Shape shape()
        {
            Shape s = new Shape();
            s.lines.Add(points.Select(world).ToArray());
            return s;
        }
    }
    public class CompositeCollider2D : Collider2D
    {
        public enum GeometryType { Outlines, Polygons }
        public enum GenerationType { Synchronous, Manual }
        public GeometryType geometryType;
        public GenerationType generationType;
        /// <summary>
        /// geometryType is ignored: the parts' shapes are gathered as they are, so polygons stay
        /// solid even under Outlines, where Unity keeps only hollow edges.
        /// </summary>
        internal override Shape shape()
        {
            Shape s = new Shape();
            foreach (Collider2D c in GetComponents<Collider2D>())
                if (c.usedByComposite && c.enabled)
                {
                    Shape part = c.shape();
                    s.polygons.AddRange(part.polygons);
                    s.circles.AddRange(part.circles);
                    s.lines.AddRange(part.lines);
                }
            return s;
        }
    }

    public static class Physics2D
    {
        public static bool queriesHitTriggers = true;
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static IEnumerable<Collider2D> colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && !c.usedByComposite);
        }
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return colliders().Where(c => (queriesHitTriggers || !c.isTrigger) && c.OverlapPoint(point)).ToArray();
        }
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity)
        {
            return sweep(origin, radius, direction, distance, c => true);
        }
        internal static RaycastHit2D[] sweep(Vector2 origin, float radius, Vector2 direction, float distance, Func<Collider2D, bool> accept)
        {
            Vector2 dir = direction.normalized;
            // An unbounded cast is cut to 1000 units here, while Unity's has no limit.
            if (float.IsInfinity(distance)) distance = 1000;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in colliders())
            {
                if (!accept(c) || (!queriesHitTriggers && c.isTrigger)) continue;
                Shape shape = c.shape();
                Bounds b = shape.bounds;
                b.Expand(2 * radius + 0.001f);
                if (!sweptBoxTouches(b, origin, dir * distance)) continue;
                float t = firstContact(shape, origin, radius, dir, distance);
                if (t < 0) continue;
                Vector2 centroid = origin + dir * t;
                Vector2 point = shape.closest(centroid, out bool inside);
                Vector2 normal = (centroid - point).sqrMagnitude > 1e-12f && !inside ? (centroid - point).normalized : -dir;
                hits.Add(new RaycastHit2D { centroid = centroid, point = point, normal = normal, distance = t, fraction = distance > 0 ? t / distance : 0, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        static bool sweptBoxTouches(Bounds b, Vector2 from, Vector2 move)
        {
            Bounds path = new Bounds(from, Vector3.zero);
            path.Encapsulate(from + move);
            return path.Intersects(b);
        }
        /// <summary>The distance along dir at which a circle of the radius first touches the shape, or -1.</summary>
        static float firstContact(Shape shape, Vector2 origin, float radius, Vector2 dir, float distance)
        {
            // The contact distance is found by stepping, then by 20 halvings, so it is close to
            // Unity's exact value but not equal to it. For example, with radius 1 and distance 10,
            // the step is max(min(0.5, 2.5), 0.001) = 0.5, and the last free point is returned.
            if (shape.overlapsCircle(origin, radius)) return 0;
            float step = Mathf.Max(Mathf.Min(radius * 0.5f, distance / 4), 1e-3f);
            float free = 0;
            for (float t = step; ; t += step)
            {
                float at = Mathf.Min(t, distance);
                if (shape.overlapsCircle(origin + dir * at, radius))
                {
                    float hit = at;
                    for (int i = 0; i < 20; i++)
                    {
                        float mid = (free + hit) / 2;
                        if (shape.overlapsCircle(origin + dir * mid, radius)) hit = mid; else free = mid;
                    }
                    return free;
                }
                free = at;
                if (at >= distance) return -1;
            }
        }

        // ---- contact messages ----
        class Pair { public Collider2D a, b; public bool trigger; }
        static readonly Dictionary<string, Pair> touching = new Dictionary<string, Pair>();

        internal static void step()
        {
            Collider2D[] all = colliders().ToArray();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            Rigidbody2D[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            HashSet<string> now = new HashSet<string>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    // Unlike Unity, body types are not checked, so two kinematic or static bodies
                    // still get collision messages.
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    // Contacts are judged by bounding boxes alone, so shapes whose boxes overlap
                    // but whose outlines do not still touch here, unlike Unity.
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    Collider2D a = all[i], b = all[j];
                    string key = Math.Min(a.GetInstanceID(), b.GetInstanceID()) + ":" + Math.Max(a.GetInstanceID(), b.GetInstanceID());
                    now.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool entered = !touching.ContainsKey(key);
                    if (entered) touching[key] = new Pair { a = a, b = b, trigger = trigger };
                    send(touching[key], trigger ? (entered ? "OnTriggerEnter2D" : "OnTriggerStay2D") : (entered ? "OnCollisionEnter2D" : "OnCollisionStay2D"));
                }
            foreach (string key in touching.Keys.Where(k => !now.Contains(k)).ToArray())
            {
                Pair p = touching[key];
                touching.Remove(key);
                send(p, p.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            }
        }
        static void send(Pair p, string message)
        {
            deliver(p.a, p.b, message);
            deliver(p.b, p.a, message);
        }
        static void deliver(Collider2D self, Collider2D other, string message)
        {
            if (self == null || other == null) return;
            object arg = message.StartsWith("OnTrigger") ? (object)other : new Collision2D { collider = other, otherCollider = self };
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, arg);
        }
    }
}
