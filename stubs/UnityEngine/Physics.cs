// Stand-in for Unity's UnityEngine.Physics queries and RaycastHit (plain engine stand-in: no simulation, queries test the scene's enabled colliders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null) return body.transform;
                return collider != null ? collider.transform : null;
            }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>
        /// Only IgnoreCollision and GetIgnoreCollision use this set. Nothing here simulates
        /// contacts, so ignoring a pair changes no collision, whereas in Unity the pair stops
        /// colliding.
        /// </summary>
        private static readonly HashSet<(int, int)> s_IgnoredPairs = new HashSet<(int, int)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            var key = PairKey(collider1, collider2);
            if (ignore) s_IgnoredPairs.Add(key); else s_IgnoredPairs.Remove(key);
        }

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) => s_IgnoredPairs.Contains(PairKey(collider1, collider2));

        private static (int, int) PairKey(Collider a, Collider b)
        {
            int ia = a.GetInstanceID(), ib = b.GetInstanceID();
            return ia < ib ? (ia, ib) : (ib, ia);
        }

        // ---- Raycast ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, null);

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (length < Vector3.kEpsilon) return hits.ToArray();
            Vector3 dir = direction / length;
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (CastCollider(c, origin, dir, 0f, maxDistance, out RaycastHit hit)) hits.Add(hit);
            }
            // Hits come sorted nearest first here. Unity returns RaycastAll hits in no guaranteed
            // order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Linecast(start, end, out _, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask, queryTriggerInteraction);
        }

        // ---- SphereCast ----

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, null);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        // ---- Overlaps ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if ((c.ClosestPointOnShape(position) - position).sqrMagnitude <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;

        // The box is tested by its world bounds against each collider's bounds.
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Bounds box = ShapeMath.BoxBounds(center, orientation, halfExtents);
            var result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                // Unity tests the exact rotated box against each collider's shape. Comparing
                // bounds is looser, so it can report colliders that do not touch the box.
                if (c.bounds.Intersects(box)) result.Add(c);
            }
            return result.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
            => OverlapBox(center, halfExtents, Quaternion.identity);

        // ---- internals ----

        internal static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            bool hitTriggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                if (c.isTrigger && !hitTriggers) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                yield return c;
            }
        }

        // Nearest hit of a ray (radius 0) or a swept sphere; colliders in skip are left out.
        internal static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask, QueryTriggerInteraction query, Func<Collider, bool> skip)
        {
            hitInfo = default;
            float length = direction.magnitude;
            if (length < Vector3.kEpsilon) return false;
            Vector3 dir = direction / length;
            bool found = false;
            foreach (Collider c in Candidates(layerMask, query))
            {
                if (skip != null && skip(c)) continue;
                if (CastCollider(c, origin, dir, radius, found ? hitInfo.distance : maxDistance, out RaycastHit hit))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        internal static bool CastCollider(Collider c, Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (!c.CastShape(origin, dir, radius, out float t, out Vector3 normal)) return false;
            if (t > maxDistance) return false;
            hit.distance = t;
            hit.normal = normal;
            hit.point = origin + dir * t - normal * radius;
            hit.collider = c;
            return true;
        }
    }

    // Ray tests against simple solid shapes, each grown by an inflate radius (for sphere casts).
    // A ray that starts inside the shape does not hit it, as in Unity.
    internal static class ShapeMath
    {
        public static bool RaySphere(Vector3 o, Vector3 d, Vector3 center, float r, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Vector3 oc = o - center;
            float c = Vector3.Dot(oc, oc) - r * r;
            if (c <= 0f) return false;
            float b = Vector3.Dot(oc, d);
            float h = b * b - c;
            if (h < 0f) return false;
            t = -b - (float)Math.Sqrt(h);
            if (t < 0f) return false;
            normal = (o + d * t - center).normalized;
            return true;
        }

        public static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = Vector3.Dot(ab, ab);
            if (len2 < 1E-12f) return a;
            float s = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
            return a + ab * s;
        }

        public static Vector3 ClosestOnCapsule(Vector3 p, Vector3 a, Vector3 b, float r)
        {
            Vector3 s = ClosestOnSegment(p, a, b);
            Vector3 d = p - s;
            return d.sqrMagnitude <= r * r ? p : s + d.normalized * r;
        }

        public static Bounds CapsuleBounds(Vector3 a, Vector3 b, float r)
        {
            Bounds result = new Bounds(a, Vector3.one * (r * 2f));
            result.Encapsulate(new Bounds(b, Vector3.one * (r * 2f)));
            return result;
        }

        public static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            if ((o - ClosestOnSegment(o, a, b)).sqrMagnitude <= r * r) return false;
            bool found = false;
            Vector3 ba = b - a, oa = o - a;
            float baba = Vector3.Dot(ba, ba);
            if (baba > 1E-12f)
            {
                float bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa), rdoa = Vector3.Dot(d, oa), oaoa = Vector3.Dot(oa, oa);
                float k2 = baba - bard * bard;
                float k1 = baba * rdoa - baoa * bard;
                float k0 = baba * oaoa - baoa * baoa - r * r * baba;
                float h = k1 * k1 - k2 * k0;
                if (k2 > 1E-12f && h >= 0f)
                {
                    float tc = (-k1 - (float)Math.Sqrt(h)) / k2;
                    float y = baoa + tc * bard;
                    if (tc >= 0f && y > 0f && y < baba) { t = tc; found = true; }
                }
            }
            foreach (Vector3 cap in new[] { a, b })
            {
                if (RaySphere(o, d, cap, r, out float ts, out _) && (!found || ts < t)) { t = ts; found = true; }
            }
            if (found)
            {
                Vector3 p = o + d * t;
                normal = (p - ClosestOnSegment(p, a, b)).normalized;
            }
            return found;
        }

        public static bool RayBox(Vector3 o, Vector3 d, Vector3 center, Quaternion rotation, Vector3 halfExtents, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Quaternion inv = Quaternion.Inverse(rotation);
            Vector3 lo = inv * (o - center), ld = inv * d;
            if (Math.Abs(lo.x) <= halfExtents.x && Math.Abs(lo.y) <= halfExtents.y && Math.Abs(lo.z) <= halfExtents.z) return false;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1E-12f)
                {
                    if (Math.Abs(lo[i]) > halfExtents[i]) return false;
                    continue;
                }
                float t1 = (-halfExtents[i] - lo[i]) / ld[i];
                float t2 = (halfExtents[i] - lo[i]) / ld[i];
                float s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tNear) { tNear = t1; axis = i; sign = s; }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar || tFar < 0f) return false;
            }
            if (axis < 0 || tNear < 0f) return false;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            t = tNear;
            normal = rotation * n;
            return true;
        }

        public static Vector3 ClosestOnBox(Vector3 p, Vector3 center, Quaternion rotation, Vector3 halfExtents)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - center);
            l = new Vector3(Mathf.Clamp(l.x, -halfExtents.x, halfExtents.x), Mathf.Clamp(l.y, -halfExtents.y, halfExtents.y), Mathf.Clamp(l.z, -halfExtents.z, halfExtents.z));
            return center + rotation * l;
        }

        public static Bounds BoxBounds(Vector3 center, Quaternion rotation, Vector3 halfExtents)
        {
            Vector3 ax = rotation * new Vector3(halfExtents.x, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, halfExtents.y, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, halfExtents.z);
            Vector3 e = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(center, e * 2f);
        }
    }
}
