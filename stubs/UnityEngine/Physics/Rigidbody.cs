// Stand-in for Unity 5's Rigidbody and its enums: a body that integrates gravity, forces and velocity each fixed step
// (driven by Physics, see Physics.cs) and is pushed out of the solid colliders it overlaps.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only three modes are declared here, unlike Unity, which also has ForceMode.VelocityChange;
    /// any other value cast to ForceMode falls to the default branches below and is applied as a
    /// raw change of velocity.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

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
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public float maxAngularVelocity = 7f;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;

        Vector3 m_Velocity;
        Vector3 m_AngularVelocity;
        Vector3 m_Acceleration;
        Vector3 m_VelocityChange;
        Vector3 m_AngularAcceleration;
        Vector3 m_AngularVelocityChange;
        /// <summary>
        /// Nothing in this class ever sets this to true, so a body here never falls asleep, unlike
        /// Unity, where a body that stays slow for long enough goes to sleep.
        /// </summary>
        bool m_Sleeping;

        public Rigidbody() { Physics.Hook(); }

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value) constraints |= RigidbodyConstraints.FreezeRotation;
                else constraints &= ~RigidbodyConstraints.FreezeRotation;
            }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_Acceleration += force / mass; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: m_VelocityChange += force / mass; break;
                default: m_VelocityChange += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_AngularAcceleration += torque / mass; break;
                case ForceMode.Acceleration: m_AngularAcceleration += torque; break;
                case ForceMode.Impulse: m_AngularVelocityChange += torque / mass; break;
                default: m_AngularVelocityChange += torque; break;
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return m_Velocity + Vector3.Cross(m_AngularVelocity, worldPoint - worldCenterOfMass);
        }

        internal void Integrate(float dt)
        {
            if (isKinematic || m_Sleeping)
            {
                m_Acceleration = m_VelocityChange = m_AngularAcceleration = m_AngularVelocityChange = Vector3.zero;
                return;
            }
            Vector3 v = m_Velocity + m_VelocityChange + (m_Acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            v *= Mathf.Clamp01(1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            Vector3 w = m_AngularVelocity + m_AngularVelocityChange + m_AngularAcceleration * dt;
            w *= Mathf.Clamp01(1f - angularDrag * dt);
            w = Vector3.ClampMagnitude(w, maxAngularVelocity);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            m_Velocity = v;
            m_AngularVelocity = w;
            m_Acceleration = m_VelocityChange = m_AngularAcceleration = m_AngularVelocityChange = Vector3.zero;
            if (v != Vector3.zero)
                transform.position += v * dt;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
                transform.rotation = Quaternion.AngleAxis(angle, w) * transform.rotation;
        }

        /// <summary>
        /// Only the part of the velocity that points into the surface is removed, with no bounce or
        /// friction, unlike Unity, whose contacts apply the colliders' physic materials.
        /// </summary>
        internal void Push(Vector3 offset, Vector3 normal)
        {
            transform.position += offset;
            float into = Vector3.Dot(m_Velocity, normal);
            if (into < 0f)
                m_Velocity -= normal * into;
        }
    }
}
