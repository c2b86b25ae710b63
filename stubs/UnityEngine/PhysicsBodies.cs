// Stand-in for Unity's UnityEngine.Rigidbody, Collision and ContactPoint (plain engine stand-in: values kept, no simulation).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        private Vector3 m_Velocity;
        private bool m_Sleeping;

        public Vector3 velocity
        {
            get => m_Velocity;
            set { m_Velocity = value; if (value != Vector3.zero) m_Sleeping = false; }
        }

        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool detectCollisions { get; set; } = true;
        public float sleepThreshold { get; set; } = 0.005f;
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// The transform moves at once. Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        public void WakeUp() => m_Sleeping = false;
        public bool IsSleeping() => m_Sleeping;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Vector3 change;
            switch (mode)
            {
                case ForceMode.Impulse: change = force / mass; break;
                case ForceMode.VelocityChange: change = force; break;
                case ForceMode.Acceleration: change = force * Time.fixedDeltaTime; break;
                default: change = force / mass * Time.fixedDeltaTime; break;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) change.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) change.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) change.z = 0f;
            // The velocity changes at once, so a read right after this call already sees it. Unity
            // applies added forces at the next physics step.
            m_Velocity += change;
            m_Sleeping = false;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

        // Pushes away from the explosion point, fading linearly to nothing at the radius (full force when radius is 0).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 offset = transform.position - from;
            float distance = (transform.position - explosionPosition).magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 dir = offset.sqrMagnitude > 1E-10f ? offset.normalized : Vector3.up;
            AddForce(dir * (explosionForce * falloff), mode);
        }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation = 0f)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
        public float separation { get; }
    }

    // Nothing in the stand-in simulates contacts; code that sends OnCollisionEnter builds one of these.
    public class Collision
    {
        public Collision(Collider collider, ContactPoint[] contacts = null, Vector3 relativeVelocity = default, Vector3 impulse = default)
        {
            this.collider = collider;
            this.contacts = contacts ?? new ContactPoint[0];
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
        }

        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public Vector3 relativeVelocity { get; }
        public Vector3 impulse { get; }
        public int contactCount => contacts.Length;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : (collider != null ? collider.gameObject : null);
        public Transform transform => rigidbody != null ? rigidbody.transform : (collider != null ? collider.transform : null);

        public ContactPoint GetContact(int index) => contacts[index];
    }
}
