// Stand-in for Unity's UnityEngine.Physics and its physics world (PhysX): each step, the enabled colliders of active
// objects that overlap (sphere, capsule, box; no forces, no solver; not of two layers set to ignore each other) get
// OnTrigger*/OnCollision* messages as Unity sends them. The layer collision matrix (the pairs of layers whose colliders
// never touch) is the project's physics settings, which the host sets as Unity's settings would. The queries the code
// asks are answered from the same colliders: a cast is the segment it sweeps, with its radius, hitting each collider it
// overlaps.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            var hits = Cast(ray.origin, 0f, ray.direction, maxDistance, -1, QueryTriggerInteraction.UseGlobal);
            hitInfo = default(RaycastHit);
            foreach (var h in hits) if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
            return hitInfo.collider != null;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            var hits = new List<RaycastHit>();
            var dir = direction.normalized;
            var end = origin + dir * Mathf.Min(maxDistance, 1e6f);
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && triggers == QueryTriggerInteraction.Ignore)) continue;
                float r;
                var q = Core(c, origin, out r);
                var p = Nearest(origin, end, q);
                for (int i = 0; i < 8; i++) { q = Core(c, p, out r); p = Nearest(origin, end, q); }
                if ((p - q).magnitude > r + radius) continue;
                var normal = (p - q).sqrMagnitude > 1e-12f ? (p - q).normalized : -dir;
                hits.Add(new RaycastHit { point = q + normal * r, normal = normal, distance = Vector3.Dot(p - origin, dir), collider = c });
            }
            return hits;
        }

        static HashSet<int> s_Ignored = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) s_Ignored.Add(pair(layer1, layer2)); else s_Ignored.Remove(pair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return s_Ignored.Contains(pair(layer1, layer2));
        }

        // A pair of layers, either way round.
        static int pair(int layer1, int layer2) { return Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2); }

        static Dictionary<KeyValuePair<Collider, Collider>, bool> s_Touching = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

        static Physics() { EngineLoop.s_Resetting += () => s_Touching.Clear(); }

        internal static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var go in EngineLoop.LiveGameObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray())
                    {
                        var col = c as Collider;
                        if (col != null && col.enabled && Object.IsAlive(col)) list.Add(col);
                    }
            return list;
        }

        // The step after FixedUpdate: Enter for a pair that begins to touch, Stay while it does, Exit when it stops.
        internal static void Step()
        {
            var all = Colliders();
            var bodies = all.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger pair needs a body on one side, a collision pair a body that is not kinematic.
                    if (trigger ? ra == null && rb == null : (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (ra != null && ra == rb || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    Vector3 pa, pb;
                    if (!Overlap(a, b, out pa, out pb)) continue;
                    var key = new KeyValuePair<Collider, Collider>(a, b);
                    now[key] = trigger;
                    Send(a, b, trigger, s_Touching.ContainsKey(key) ? "Stay" : "Enter", pa);
                }
            foreach (var old in s_Touching)
                if (!now.ContainsKey(old.Key) && Object.IsAlive(old.Key.Key) && Object.IsAlive(old.Key.Value))
                    Send(old.Key.Key, old.Key.Value, old.Value, "Exit", old.Key.Key.transform.position);
            s_Touching = now;
        }

        static void Send(Collider a, Collider b, bool trigger, string phase, Vector3 point)
        {
            Tell(a, trigger ? (object)b : Hit(b, point), trigger, phase);
            Tell(b, trigger ? (object)a : Hit(a, point), trigger, phase);
        }

        static Collision Hit(Collider other, Vector3 point)
        {
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
        }

        // To the scripts of the collider's object, and of its body's object where that is another.
        static void Tell(Collider to, object arg, bool trigger, string phase)
        {
            var message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            var body = to.attachedRigidbody;
            foreach (var go in body != null && body.gameObject != to.gameObject ? new[] { to.gameObject, body.gameObject } : new[] { to.gameObject })
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && Object.IsAlive(c)) Messages.Call(c, message, arg);
        }

        // Two shapes overlap when their cores (a segment, a box) come within their radii; the nearest points are found by
        // projecting onto one core and the other in turn (both are convex).
        static bool Overlap(Collider a, Collider b, out Vector3 pa, out Vector3 pb)
        {
            float ra, rb;
            pb = Core(b, a.transform.position, out rb);
            pa = Core(a, pb, out ra);
            for (int i = 0; i < 8; i++) { pb = Core(b, pa, out rb); pa = Core(a, pb, out ra); }
            return (pa - pb).magnitude <= ra + rb;
        }

        // The point of the collider's core nearest to p, and the radius around the core.
        internal static Vector3 Core(Collider c, Vector3 p, out float radius)
        {
            var t = c.transform;
            var s = t.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            var box = c as BoxCollider;
            if (box != null)
            {
                radius = 0f;
                var local = t.InverseTransformPoint(p) - box.center;
                var h = box.size * 0.5f;
                return t.TransformPoint(box.center + Vector3.Max(-h, Vector3.Min(h, local)));
            }
            var sphere = c as SphereCollider;
            if (sphere != null) { radius = sphere.radius * scale; return t.TransformPoint(sphere.center); }
            var capsule = c as CapsuleCollider;
            if (capsule != null)
            {
                radius = capsule.radius * scale;
                var axis = capsule.direction == 0 ? Vector3.right : capsule.direction == 2 ? Vector3.forward : Vector3.up;
                float half = Mathf.Max(0f, capsule.height * 0.5f - capsule.radius);
                return Nearest(t.TransformPoint(capsule.center - axis * half), t.TransformPoint(capsule.center + axis * half), p);
            }
            radius = 0f;
            return t.position;
        }

        internal static Vector3 Nearest(Vector3 from, Vector3 to, Vector3 p)
        {
            var d = to - from;
            float len = d.sqrMagnitude;
            return len < 1e-12f ? from : from + d * Mathf.Clamp01(Vector3.Dot(p - from, d) / len);
        }
    }
}
