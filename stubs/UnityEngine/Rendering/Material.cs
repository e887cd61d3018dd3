// Stand-in for Unity 5's Material and Shader: a material keeps its shader, render queue and named properties
// (colours, floats, vectors, textures with offset and scale) in a dictionary.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any non-empty name gives a shader, created and cached on first use, unlike Unity, which
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Shader m_Shader;
        int m_RenderQueue = -1;
        Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        Dictionary<string, Vector4> m_TextureST = new Dictionary<string, Vector4>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
            m_Properties["_Color"] = Color.white;
            m_Properties["_MainTex"] = null;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Properties = new Dictionary<string, object>(mat.m_Properties);
            m_TextureST = new Dictionary<string, Vector4>(mat.m_TextureST);
            m_RenderQueue = mat.m_RenderQueue;
        }

        T Get<T>(string propertyName, T fallback)
        {
            object value;
            return m_Properties.TryGetValue(propertyName, out value) && value is T ? (T)value : fallback;
        }

        public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
        public Color GetColor(string propertyName)
        {
            object value;
            if (!m_Properties.TryGetValue(propertyName, out value)) return new Color(0f, 0f, 0f, 0f);
            return value is Vector4 ? (Color)(Vector4)value : Get(propertyName, new Color(0f, 0f, 0f, 0f));
        }

        public void SetVector(string propertyName, Vector4 vector) { m_Properties[propertyName] = vector; }
        public Vector4 GetVector(string propertyName)
        {
            object value;
            if (!m_Properties.TryGetValue(propertyName, out value)) return Vector4.zero;
            return value is Color ? (Vector4)(Color)value : Get(propertyName, Vector4.zero);
        }

        public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }

        Vector4 TextureST(string propertyName)
        {
            Vector4 st;
            return m_TextureST.TryGetValue(propertyName, out st) ? st : new Vector4(1f, 1f, 0f, 0f);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            Vector4 st = TextureST(propertyName);
            m_TextureST[propertyName] = new Vector4(st.x, st.y, offset.x, offset.y);
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            Vector4 st = TextureST(propertyName);
            m_TextureST[propertyName] = new Vector4(scale.x, scale.y, st.z, st.w);
        }
    }
}
