// Stands in for Unity 5's Canvas, CanvasGroup, RenderMode, ICanvasRaycastFilter and RectTransformUtility
// (UnityEngine). A root screen-space canvas fits its RectTransform to the screen (overlay: world units are screen
// pixels; camera: placed in front of worldCamera); each frame it rebuilds dirty graphics.
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        static Material s_DefaultMaterial;

        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public int sortingOrder;

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled) root = c;
                }
                return root;
            }
        }

        public bool isRootCanvas { get { return rootCanvas == this; } }

        public static Material GetDefaultCanvasMaterial()
        {
            return s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")));
        }

        // Overlay: one unit is one pixel. Screen-space camera: the same rect placed planeDistance in front of the
        // camera and scaled so that it fills the view.
        void FitScreen()
        {
            var rt = transform as RectTransform;
            if (rt == null || renderMode == RenderMode.WorldSpace || !isRootCanvas) return;
            var size = new Vector2(Screen.width, Screen.height);
            rt.sizeDelta = size;
            Vector2 pivot = rt.pivot;
            if (renderMode == RenderMode.ScreenSpaceCamera && worldCamera != null)
            {
                Transform cam = worldCamera.transform;
                float height = worldCamera.orthographic ? 2f * worldCamera.orthographicSize
                    : 2f * planeDistance * Mathf.Tan(worldCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float k = height / size.y;
                rt.localScale = new Vector3(k, k, k);
                rt.rotation = cam.rotation;
                Vector3 offset = new Vector3((pivot.x - 0.5f) * size.x, (pivot.y - 0.5f) * size.y, 0f) * k;
                rt.position = cam.position + cam.forward * planeDistance + cam.rotation * offset;
                return;
            }
            rt.localScale = Vector3.one;
            rt.rotation = Quaternion.identity;
            rt.localPosition = new Vector3(Screen.width * pivot.x, Screen.height * pivot.y, 0f);
        }

        void OnEnable() { FitScreen(); }

        /// <summary>
        /// Fitting and rebuilding happen in this component's LateUpdate, unlike Unity, which
        /// rebuilds canvas graphics just before canvases render, through Canvas.willRenderCanvases.
        /// </summary>
        void LateUpdate()
        {
            FitScreen();
            Graphic.RebuildDirty();
        }
    }

    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        float m_Alpha = 1f;

        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    // A null camera means a screen-space overlay canvas: world space is screen pixels.
    public static class RectTransformUtility
    {
        static bool Intersect(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 world)
        {
            world = Vector3.zero;
            if (rect == null) return false;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -1000f), Vector3.forward);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (t < 0f) return false;
            world = ray.origin + ray.direction * t;
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            return Intersect(rect, screenPoint, cam, out worldPoint);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!Intersect(rect, screenPoint, cam, out world)) return false;
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }
    }
}
