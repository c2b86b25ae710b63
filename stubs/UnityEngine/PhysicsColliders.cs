// Stand-in for Unity's UnityEngine colliders and CharacterController (plain engine stand-in: simple shapes, no simulation).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Vector3 ClosestPoint(Vector3 position) => ClosestPointOnShape(position);
        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !gameObject.activeInHierarchy) return false;
            return Physics.CastCollider(this, ray.origin, ray.direction, 0f, maxDistance, out hitInfo);
        }

        // Ray (unit direction) against the shape grown by inflate; t is the distance along the ray.
        internal virtual bool CastShape(Vector3 origin, Vector3 direction, float inflate, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal virtual Vector3 ClosestPointOnShape(Vector3 position) => transform.position;

        internal static float MaxAbs(float a, float b) => Math.Max(Math.Abs(a), Math.Abs(b));
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; } = Vector3.zero;
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

        private Vector3 WorldHalfExtents
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        public override Bounds bounds => ShapeMath.BoxBounds(transform.TransformPoint(center), transform.rotation, WorldHalfExtents);

        internal override bool CastShape(Vector3 origin, Vector3 direction, float inflate, out float t, out Vector3 normal)
            => ShapeMath.RayBox(origin, direction, transform.TransformPoint(center), transform.rotation,
                WorldHalfExtents + new Vector3(inflate, inflate, inflate), out t, out normal);

        internal override Vector3 ClosestPointOnShape(Vector3 position)
            => ShapeMath.ClosestOnBox(position, transform.TransformPoint(center), transform.rotation, WorldHalfExtents);
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; } = Vector3.zero;
        [field: SerializeField] public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Abs(radius) * Math.Max(MaxAbs(s.x, s.y), Math.Abs(s.z));
            }
        }

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (WorldRadius * 2f));

        internal override bool CastShape(Vector3 origin, Vector3 direction, float inflate, out float t, out Vector3 normal)
            => ShapeMath.RaySphere(origin, direction, transform.TransformPoint(center), WorldRadius + inflate, out t, out normal);

        internal override Vector3 ClosestPointOnShape(Vector3 position)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 d = position - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? position : c + d.normalized * r;
        }
    }

    public class CapsuleCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; } = Vector3.zero;
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2f;
        // 0 = X axis, 1 = Y axis, 2 = Z axis.
        [field: SerializeField] public int direction { get; set; } = 1;

        internal void WorldCapsule(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : (direction == 2 ? Vector3.forward : Vector3.up);
            float axisScale = Math.Abs(s[direction == 0 ? 0 : (direction == 2 ? 2 : 1)]);
            float radiusScale = direction == 0 ? MaxAbs(s.y, s.z) : (direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z));
            r = Math.Abs(radius) * radiusScale;
            float half = Math.Max(0f, height * axisScale * 0.5f - r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = transform.rotation * axis;
            a = c - worldAxis * half;
            b = c + worldAxis * half;
        }

        public override Bounds bounds
        {
            get
            {
                WorldCapsule(out Vector3 a, out Vector3 b, out float r);
                return ShapeMath.CapsuleBounds(a, b, r);
            }
        }

        internal override bool CastShape(Vector3 origin, Vector3 direction, float inflate, out float t, out Vector3 normal)
        {
            WorldCapsule(out Vector3 a, out Vector3 b, out float r);
            return ShapeMath.RayCapsule(origin, direction, a, b, r + inflate, out t, out normal);
        }

        internal override Vector3 ClosestPointOnShape(Vector3 position)
        {
            WorldCapsule(out Vector3 a, out Vector3 b, out float r);
            return ShapeMath.ClosestOnCapsule(position, a, b, r);
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
        public float moveLength { get; internal set; }
    }

    // The controller's capsule stands upright in world space. Move sweeps it against the scene's solid
    // colliders, the horizontal part first and then the vertical part, and stops each part at the first
    // obstacle (no sliding or stepping).
    public class CharacterController : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; } = Vector3.zero;
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2f;
        [field: SerializeField] public float stepOffset { get; set; } = 0.3f;
        /// <summary>
        /// Move never reads slopeLimit or stepOffset, unlike Unity, which lets the controller climb
        /// ledges up to stepOffset high and stops it on slopes steeper than slopeLimit.
        /// </summary>
        [field: SerializeField] public float slopeLimit { get; set; } = 45f;
        [field: SerializeField] public float skinWidth { get; set; } = 0.08f;
        [field: SerializeField] public float minMoveDistance { get; set; } = 0.001f;
        /// <summary>
        /// Neither detectCollisions nor enableOverlapRecovery is read anywhere in this stub. In
        /// Unity the first decides whether other bodies collide with the controller, and the second
        /// pushes the controller out of colliders it already overlaps.
        /// </summary>
        [field: SerializeField] public bool detectCollisions { get; set; } = true;
        [field: SerializeField] public bool enableOverlapRecovery { get; set; } = true;

        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        public Vector3 velocity { get; private set; }

        private float m_FallSpeed;

        internal void WorldCapsule(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            r = Math.Abs(radius) * MaxAbs(s.x, s.z);
            float half = Math.Max(0f, height * Math.Abs(s.y) * 0.5f - r);
            Vector3 c = transform.TransformPoint(center);
            a = c - Vector3.up * half;
            b = c + Vector3.up * half;
        }

        public override Bounds bounds
        {
            get
            {
                WorldCapsule(out Vector3 a, out Vector3 b, out float r);
                return ShapeMath.CapsuleBounds(a, b, r);
            }
        }

        internal override bool CastShape(Vector3 origin, Vector3 direction, float inflate, out float t, out Vector3 normal)
        {
            WorldCapsule(out Vector3 a, out Vector3 b, out float r);
            return ShapeMath.RayCapsule(origin, direction, a, b, r + inflate, out t, out normal);
        }

        internal override Vector3 ClosestPointOnShape(Vector3 position)
        {
            WorldCapsule(out Vector3 a, out Vector3 b, out float r);
            return ShapeMath.ClosestOnCapsule(position, a, b, r);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
            Vector3 start = transform.position;
            collisionFlags = CollisionFlags.None;
            if (motion.magnitude >= minMoveDistance)
            {
                // The two parts run one after the other. For a motion of (1, -0.5, 0), the first
                // part sweeps 1 sideways and the second sweeps 0.5 down from wherever the first
                // part stopped. A wall therefore ends only the sideways part, and nothing slides
                // along it.
                Vector3 vertical = new Vector3(0f, motion.y, 0f);
                MovePart(motion - vertical, CollisionFlags.Sides);
                MovePart(vertical, motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above);
            }
            isGrounded = (collisionFlags & CollisionFlags.Below) != 0;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
            return collisionFlags;
        }

        public bool SimpleMove(Vector3 speed)
        {
            float dt = Time.deltaTime;
            m_FallSpeed = isGrounded ? 0f : m_FallSpeed;
            m_FallSpeed += Physics.gravity.y * dt;
            Move(new Vector3(speed.x, m_FallSpeed, speed.z) * dt);
            return isGrounded;
        }

        private void MovePart(Vector3 move, CollisionFlags flag)
        {
            float distance = move.magnitude;
            if (distance < 1E-06f) return;
            Vector3 dir = move / distance;
            if (Sweep(dir, distance + skinWidth, out RaycastHit hit))
            {
                // The controller stops skinWidth short of the obstacle. With a hit at 0.5 and a
                // skinWidth of 0.08, it moves 0.42. The result is clamped to between 0 and the
                // distance asked for.
                transform.position += dir * Math.Min(distance, Math.Max(0f, hit.distance - skinWidth));
                collisionFlags |= flag;
                var info = new ControllerColliderHit
                {
                    controller = this, collider = hit.collider, point = hit.point, normal = hit.normal,
                    moveDirection = dir, moveLength = distance
                };
                SendMessage("OnControllerColliderHit", info, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                transform.position += move;
            }
        }

        // The capsule is swept as a row of spheres along its axis; the nearest hit counts.
        private bool Sweep(Vector3 dir, float distance, out RaycastHit nearest)
        {
            nearest = default;
            WorldCapsule(out Vector3 a, out Vector3 b, out float r);
            float length = (b - a).magnitude;
            // For a segment 1 long and r = 0.5, steps is 2, so spheres are cast from a, from the
            // midpoint and from b. Each cast after the first hit is limited to the nearest
            // distance found so far, so a later sphere can only replace that hit with a closer
            // one.
            int steps = r > 0f ? (int)Math.Ceiling(length / r) : 0;
            bool found = false;
            for (int i = 0; i <= steps; i++)
            {
                Vector3 origin = steps == 0 ? a : Vector3.Lerp(a, b, (float)i / steps);
                if (Physics.Cast(origin, r, dir, out RaycastHit hit, found ? nearest.distance : distance, Physics.AllLayers,
                        QueryTriggerInteraction.Ignore, IsOwnOrIgnored))
                {
                    nearest = hit;
                    found = true;
                }
            }
            return found;
        }

        private bool IsOwnOrIgnored(Collider other) =>
            other == this || other.gameObject == gameObject || Physics.GetIgnoreCollision(this, other);
    }
}
