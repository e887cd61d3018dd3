// Stand-in for Unity 5's colliders (Collider, BoxCollider, CapsuleCollider, MeshCollider), PhysicMaterial,
// RaycastHit and Collision: shapes whose world bounds come from their transform.
using System;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        PhysicMaterial m_Material;

        public bool isTrigger;

        public Collider() { Physics.Hook(); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public PhysicMaterial sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        /// <summary>
        /// Bounds here are worked out whether or not the collider is enabled or its object active,
        /// whereas Unity gives an empty bounding box for a disabled collider or an inactive object.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool Active { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 ext = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -ext.x : ext.x, (i & 2) == 0 ? -ext.y : ext.y, (i & 4) == 0 ? -ext.z : ext.z);
                b.Encapsulate(t.TransformPoint(center + corner));
            }
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return WorldBox(transform, center, size); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 axis = Vector3.zero;
                axis[direction] = 1f;
                float r = radius * Math.Max(Math.Abs(scale[(direction + 1) % 3]), Math.Abs(scale[(direction + 2) % 3]));
                float half = Math.Max(height * 0.5f * Math.Abs(scale[direction]), r) - r;
                Vector3 c = transform.TransformPoint(center);
                Vector3 a = transform.TransformDirection(axis) * half;
                Bounds b = new Bounds(c + a, Vector3.zero);
                b.Encapsulate(c - a);
                b.Expand(r * 2f);
                return b;
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null)
                {
                    MeshFilter filter = GetComponent<MeshFilter>();
                    if (filter == null || filter.sharedMesh == null)
                        return base.bounds;
                    return WorldBox(transform, filter.sharedMesh.bounds.center, filter.sharedMesh.bounds.size);
                }
                return WorldBox(transform, sharedMesh.bounds.center, sharedMesh.bounds.size);
            }
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point;
        public Vector3 normal;
        public float distance;

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null)
                    return body.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }

    /// <summary>
    /// Carries only the other collider, without the contact points, impulse or relative velocity
    /// that Unity's Collision reports.
    /// </summary>
    public class Collision
    {
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider.attachedRigidbody; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : m_Collider.transform; } }
    }
}
