// Stand-in for Unity 5's Material and Shader: a material keeps its shader, render queue, keywords and named
// properties (colours, floats, vectors, textures with offset and scale) in a dictionary; property ids map to names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> names = new List<string>();

        public int maximumLOD = -1;
        public int renderQueue = 2000;

        public bool isSupported { get { return true; } }

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                if (name.Contains("Transparent") || name.StartsWith("UI/") || name.StartsWith("Sprites/"))
                    shader.renderQueue = 3000;
                shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = names.Count;
                names.Add(name);
                ids[name] = id;
            }
            return id;
        }

        internal static string IDToName(int id)
        {
            return id >= 0 && id < names.Count ? names[id] : "";
        }
    }

    public class Material : Object
    {
        Shader m_Shader;
        int m_RenderQueue = -1;
        Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        Dictionary<string, Vector4> m_TextureST = new Dictionary<string, Vector4>();
        List<string> m_Keywords = new List<string>();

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

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
        }

        public string[] shaderKeywords { get { return m_Keywords.ToArray(); } set { m_Keywords = new List<string>(value ?? new string[0]); } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Properties = new Dictionary<string, object>(mat.m_Properties);
            m_TextureST = new Dictionary<string, Vector4>(mat.m_TextureST);
            m_Keywords = new List<string>(mat.m_Keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }

        public bool HasProperty(string propertyName) { return m_Properties.ContainsKey(propertyName); }
        public bool HasProperty(int nameID) { return HasProperty(Shader.IDToName(nameID)); }

        T Get<T>(string propertyName, T fallback)
        {
            object value;
            return m_Properties.TryGetValue(propertyName, out value) && value is T ? (T)value : fallback;
        }

        public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
        public void SetColor(int nameID, Color color) { SetColor(Shader.IDToName(nameID), color); }
        public Color GetColor(string propertyName)
        {
            object value;
            if (!m_Properties.TryGetValue(propertyName, out value)) return new Color(0f, 0f, 0f, 0f);
            return value is Vector4 ? (Color)(Vector4)value : Get(propertyName, new Color(0f, 0f, 0f, 0f));
        }
        public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }

        public void SetVector(string propertyName, Vector4 vector) { m_Properties[propertyName] = vector; }
        public void SetVector(int nameID, Vector4 vector) { SetVector(Shader.IDToName(nameID), vector); }
        public Vector4 GetVector(string propertyName)
        {
            object value;
            if (!m_Properties.TryGetValue(propertyName, out value)) return Vector4.zero;
            return value is Color ? (Vector4)(Color)value : Get(propertyName, Vector4.zero);
        }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IDToName(nameID)); }

        public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }

        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }

        public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
        public void SetTexture(int nameID, Texture texture) { SetTexture(Shader.IDToName(nameID), texture); }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }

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

        public Vector2 GetTextureOffset(string propertyName) { Vector4 st = TextureST(propertyName); return new Vector2(st.z, st.w); }
        public Vector2 GetTextureScale(string propertyName) { Vector4 st = TextureST(propertyName); return new Vector2(st.x, st.y); }

        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
    }
}
