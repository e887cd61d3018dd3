// Stands in for Unity 5's Graphic, MaskableGraphic (UnityEngine.UI) and CanvasRenderer (UnityEngine).
// Nothing is drawn. A graphic's mesh is rebuilt when it is dirty, at the end of each frame (by its Canvas):
// OnPopulateMesh fills a VertexHelper, then every IMeshModifier on the object edits it.
// CrossFadeColor/CrossFadeAlpha fade the CanvasRenderer's colour over scaled or unscaled time.
// Stub-only: CanvasRenderer.vertices, the last built mesh as a triangle list (rebuilt first if the graphic is dirty).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        Color m_From = Color.white, m_To = Color.white;
        float m_Start, m_Duration;
        bool m_Unscaled;
        internal readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        float Now { get { return m_Unscaled ? Time.unscaledTime : Time.time; } }

        /// <summary>
        /// Unity's CanvasRenderer only stores the colour, and a tween on the graphic sets it each
        /// frame; this stub works out the fading colour from the clock each time it is read.
        /// </summary>
        public Color GetColor()
        {
            if (m_Duration <= 0f) return m_To;
            float t = (Now - m_Start) / m_Duration;
            if (t >= 1f) { m_Duration = 0f; return m_To; }
            return Color.Lerp(m_From, m_To, t);
        }

        public void SetColor(Color color) { m_From = m_To = color; m_Duration = 0f; }

        internal void Fade(Color target, float duration, bool ignoreTimeScale)
        {
            m_From = GetColor();
            m_To = target;
            m_Unscaled = ignoreTimeScale;
            m_Start = Now;
            m_Duration = duration;
        }

        public List<UIVertex> vertices
        {
            get
            {
                Graphic g = GetComponent<Graphic>();
                if (g != null && g.m_VertsDirty) g.Rebuild();
                return m_Vertices;
            }
        }
    }
}

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static readonly List<Graphic> s_Dirty = new List<Graphic>();

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        internal bool m_VertsDirty = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; SetMaterialDirty(); }
        }

        public virtual Material defaultMaterial { get { return Canvas.GetDefaultCanvasMaterial(); } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Empty in this stub; Unity's Graphic marks the rect for a layout rebuild here.
        /// </summary>
        public virtual void SetLayoutDirty() { }

        /// <summary>
        /// Empty in this stub; Unity's Graphic queues the graphic for a material update and raises
        /// its dirty-material callback here.
        /// </summary>
        public virtual void SetMaterialDirty() { }

        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
            if (!s_Dirty.Contains(this)) s_Dirty.Add(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        /// <summary>
        /// Unity's Rebuild takes a CanvasUpdate stage and hands the mesh and material to the
        /// CanvasRenderer; this stub only refills the renderer's vertex list.
        /// </summary>
        public virtual void Rebuild()
        {
            m_VertsDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (IMeshModifier m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
            CanvasRenderer cr = canvasRenderer;
            if (cr != null) vh.GetUIVertexStream(cr.m_Vertices);
        }

        internal static void RebuildDirty()
        {
            Graphic[] dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            foreach (Graphic g in dirty)
                if (g != null && g.m_VertsDirty && g.IsActive()) g.Rebuild();
        }

        // The default mesh: one quad over the rect, in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            Color32 c = color;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // False when an ICanvasRaycastFilter on the object or a parent refuses the point; a CanvasGroup that ignores
        // parent groups hides the groups above it.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            bool groupsOff = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    var filter = c as ICanvasRaycastFilter;
                    if (filter == null) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.enabled) continue;
                    var group = c as CanvasGroup;
                    if (group != null && groupsOff) continue;
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                    if (group != null && group.ignoreParentGroups) groupsOff = true;
                }
            }
            return true;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            CanvasRenderer cr = canvasRenderer;
            if (cr == null || (!useAlpha && !useRGB)) return;
            Color current = cr.GetColor();
            Color target = new Color(useRGB ? targetColor.r : current.r, useRGB ? targetColor.g : current.g,
                useRGB ? targetColor.b : current.b, useAlpha ? targetColor.a : current.a);
            if (current == target) return;
            if (duration <= 0f) cr.SetColor(target);
            else cr.Fade(target, duration, ignoreTimeScale);
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
