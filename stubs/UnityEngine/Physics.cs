// Stand-in for Unity's UnityEngine.Physics: the queries the code asks, answered from the colliders of the physics world
// (Physics.world.cs): a cast is the segment it sweeps, with its radius, hitting each collider it overlaps.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Physics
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
    }
}
