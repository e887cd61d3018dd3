// Stand-in for Unity 5's Renderer, MeshRenderer, SkinnedMeshRenderer and SpriteRenderer: the state a renderer keeps
// (materials, sorting, bounds from its mesh and transform); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public int sortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[] { new Material(Shader.Find("Standard")) };
                Instance();
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        void Instance()
        {
            if (m_Instanced)
                return;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null)
                    m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            m_Instanced = true;
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null)
                    return base.bounds;
                Bounds local = filter.sharedMesh.bounds;
                return Collider.WorldBox(transform, local.center, local.size);
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> m_BlendShapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh;
        public Transform rootBone;

        public float GetBlendShapeWeight(int index)
        {
            float weight;
            return m_BlendShapeWeights.TryGetValue(index, out weight) ? weight : 0f;
        }

        public void SetBlendShapeWeight(int index, float value) { m_BlendShapeWeights[index] = value; }

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null)
                    return base.bounds;
                Bounds local = sharedMesh.bounds;
                return Collider.WorldBox(rootBone != null ? rootBone : transform, local.center, local.size);
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return base.bounds;
                Rect r = sprite.rect;
                Vector2 size = new Vector2(r.width, r.height) / sprite.pixelsPerUnit;
                Vector2 center = (size * 0.5f) - sprite.pivot / sprite.pixelsPerUnit;
                return Collider.WorldBox(transform, center, size);
            }
        }
    }
}
