// Stands in for Unity 5's raycasters: BaseRaycaster and PhysicsRaycaster (UnityEngine.EventSystems) and GraphicRaycaster
// (UnityEngine.UI). A PhysicsRaycaster hits the colliders along its camera's ray through the point. A GraphicRaycaster
// hits the active raycast-target graphics of its canvas whose rect holds the point (ICanvasRaycastFilters and
// CanvasGroups permitting).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!EventSystem.s_Raycasters.Contains(this)) EventSystem.s_Raycasters.Add(this);
        }

        protected override void OnDisable()
        {
            EventSystem.s_Raycasters.Remove(this);
            base.OnDisable();
        }
    }

    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        protected PhysicsRaycaster() { }

        public override Camera eventCamera { get { return GetComponent<Camera>(); } }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Unity limits this ray to the camera's clip range, its culling mask and the event
            // mask, and sorts the hits by distance; this stub casts an unlimited ray against every
            // layer and keeps Physics.RaycastAll's order.
            foreach (RaycastHit hit in Physics.RaycastAll(eventCamera.ScreenPointToRay(eventData.position)))
                resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, distance = hit.distance, index = resultAppendList.Count });
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public bool ignoreReversedGraphics = true;

        protected GraphicRaycaster() { }

        Canvas canvas { get { return GetComponent<Canvas>(); } }

        bool overlay
        {
            get
            {
                Canvas c = canvas;
                return c != null && (c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null));
            }
        }

        public override int sortOrderPriority { get { return overlay ? canvas.sortingOrder : base.sortOrderPriority; } }
        /// <summary>
        /// Unity returns the root canvas's renderOrder here and counts only Screen Space - Overlay
        /// canvases; this stub gives int.MaxValue to every overlay canvas, so those tie and are
        /// ordered by sortOrderPriority.
        /// </summary>
        public override int renderOrderPriority { get { return overlay ? int.MaxValue : base.renderOrderPriority; } }

        public override Camera eventCamera
        {
            get
            {
                if (canvas == null || overlay) return null;
                return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            }
        }

        // Depth-first in hierarchy order, so a later graphic is drawn over an earlier one; a nested canvas with its
        // own raycaster is left to that raycaster.
        void Collect(Transform t, List<Graphic> into)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (t != transform && t.GetComponent<GraphicRaycaster>() != null) return;
            into.AddRange(t.GetComponents<Graphic>());
            foreach (Transform child in t) Collect(child, into);
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null || !c.isActiveAndEnabled) return;
            Camera cam = eventCamera;
            var graphics = new List<Graphic>();
            Collect(transform, graphics);
            for (int depth = graphics.Count - 1; depth >= 0; depth--)
            {
                Graphic g = graphics[depth];
                if (!g.raycastTarget || !g.isActiveAndEnabled) continue;
                RectTransform rt = g.rectTransform;
                if (!RectTransformUtility.RectangleContainsScreenPoint(rt, eventData.position, cam)) continue;
                if (ignoreReversedGraphics && Vector3.Dot(cam != null ? cam.transform.forward : Vector3.forward, rt.forward) <= 0f) continue;
                if (!g.Raycast(eventData.position, cam)) continue;
                Vector3 world;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, cam, out world);
                float distance = cam != null ? Vector3.Dot(world - cam.transform.position, cam.transform.forward) : 0f;
                if (distance < 0f) continue;
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = this,
                    distance = distance,
                    index = resultAppendList.Count,
                    depth = depth,
                    sortingOrder = c.sortingOrder
                });
            }
        }
    }
}
