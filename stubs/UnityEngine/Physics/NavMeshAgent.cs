// Stand-in for Unity 5's NavMeshAgent (UnityEngine namespace): an agent that walks in a straight line to its
// destination at its speed, turning toward where it goes at its angular speed, and stops within stoppingDistance.
using System;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool autoTraverseOffMeshLink = true;
        public bool updatePosition = true;
        public bool updateRotation = true;

        Vector3 m_Destination;
        bool m_HasPath;
        Vector3 m_Velocity;
        Vector3 m_NextPosition;
        bool m_NextSet;

        /// <summary>
        /// Always returns true and accepts any point, whereas Unity returns false when no path can
        /// be requested, such as when the agent is not on a NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            target.y = nextPosition.y; // the navmesh is flat: a point on a wall or roof is taken at the agent's height
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool hasPath { get { return m_HasPath; } }
        public bool pathPending { get { return false; } }

        public void Resume() { }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public void CompleteOffMeshLink() { }

        public Vector3 nextPosition
        {
            get { return m_NextSet ? m_NextPosition : transform.position; }
            set { m_NextPosition = value; m_NextSet = true; }
        }

        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(nextPosition, m_Destination) : 0f; } }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath)
                    return Vector3.zero;
                Vector3 delta = m_Destination - nextPosition;
                if (delta.magnitude <= Math.Max(stoppingDistance, 1e-4f))
                    return Vector3.zero;
                return delta.normalized * speed;
            }
        }

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        void Update()
        {
            float dt = Time.deltaTime;
            Vector3 from = nextPosition;
            // Velocity jumps straight to desiredVelocity each frame, with no acceleration or
            // braking, whereas Unity's agent speeds up and slows down at its acceleration rate.
            m_Velocity = desiredVelocity;
            Vector3 step = m_Velocity * dt;
            if (m_HasPath && step.magnitude > Vector3.Distance(from, m_Destination))
                step = m_Destination - from;
            Vector3 to = from + step;
            m_NextPosition = to;
            m_NextSet = !updatePosition;
            if (updatePosition)
                transform.position = to;
            Vector3 flat = new Vector3(m_Velocity.x, 0f, m_Velocity.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
        }
    }
}
