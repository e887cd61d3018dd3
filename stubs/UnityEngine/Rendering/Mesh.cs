// Stand-in for Unity 5's Mesh and MeshFilter: vertex data with real bounds computed from it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];
        Bounds m_Bounds;
        List<string> m_BlendShapes = new List<string>();

        public Mesh() { name = ""; }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); }
        }

        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
        /// <summary>
        /// Triangle indices are stored without checking them against the vertex count, unlike
        /// Unity, which rejects indices that point past the vertices.
        /// </summary>
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; } }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public int blendShapeCount { get { return m_BlendShapes.Count; } }

        /// <summary>
        /// Only the shape name is kept, and the weight and delta arrays are ignored, unlike Unity,
        /// which stores each frame's data.
        /// </summary>
        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            if (!m_BlendShapes.Contains(shapeName))
                m_BlendShapes.Add(shapeName);
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_UV = new Vector2[0];
            m_Colors = new Color[0];
            m_Triangles = new int[0];
            m_Bounds = new Bounds();
            m_BlendShapes.Clear();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices)
                b.Encapsulate(v);
            m_Bounds = b;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool m_Instanced;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                    m_Instanced = true;
                }
                if (!m_Instanced)
                {
                    // The copy leaves out blend shapes, unlike Unity, whose instanced mesh keeps
                    // them.
                    Mesh copy = new Mesh { name = sharedMesh.name + " Instance" };
                    copy.vertices = sharedMesh.vertices;
                    copy.normals = sharedMesh.normals;
                    copy.uv = sharedMesh.uv;
                    copy.colors = sharedMesh.colors;
                    copy.triangles = sharedMesh.triangles;
                    copy.bounds = sharedMesh.bounds;
                    sharedMesh = copy;
                    m_Instanced = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; m_Instanced = true; }
        }
    }
}
