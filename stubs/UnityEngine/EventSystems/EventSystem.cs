// Stands in for Unity 5's EventSystem and input modules (UnityEngine.EventSystems): EventSystem (current, selection,
// RaycastAll over every enabled raycaster, ticking its input module each frame), BaseInputModule, PointerInputModule,
// StandaloneInputModule (the mouse from Input: enter/exit, down/up/click, potential drag, begin/drag/end drag, drop).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        [SerializeField] int m_DragThreshold = 5;

        GameObject m_CurrentSelected;
        bool m_SelectionGuard;
        BaseEventData m_DummyData;

        protected EventSystem() { }

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }
        public BaseInputModule currentInputModule { get; private set; }

        BaseEventData baseEventDataCache { get { return m_DummyData ?? (m_DummyData = new BaseEventData(this)); } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, baseEventDataCache); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        // Topmost first: overlay canvases before everything else, then the higher sorting order, the deeper
        // graphic, the nearer hit.
        static int Compare(RaycastResult a, RaycastResult b)
        {
            // Unity first orders results from different modules by their event cameras' depth,
            // higher first, and compares sortOrderPriority before renderOrderPriority; this stub
            // never looks at cameras and compares renderOrderPriority first.
            if (a.module != b.module)
            {
                int p = b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
                if (p != 0) return p;
                p = b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
                if (p != 0) return p;
            }
            if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
            if (a.depth != b.depth) return b.depth.CompareTo(a.depth);
            if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
            return a.index.CompareTo(b.index);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in s_Raycasters.ToArray())
                if (r != null && r.IsActive()) r.Raycast(eventData, raycastResults);
            raycastResults.Sort(Compare);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            if (currentInputModule != null)
            {
                currentInputModule.DeactivateModule();
                currentInputModule = null;
            }
            s_Systems.Remove(this);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule active = null;
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
            {
                if (!m.IsActive()) continue;
                m.UpdateModule();
                if (active == null && m.IsModuleSupported() && m.ShouldActivateModule()) active = m;
            }
            // Unity keeps the current module when no module asks to activate, falls back to the
            // first supported one, and skips Process in the frame the module changes; this stub
            // drops to no module in that case and calls Process on a new module in the same frame.
            if (active != currentInputModule)
            {
                if (currentInputModule != null) currentInputModule.DeactivateModule();
                currentInputModule = active;
                if (active != null) active.ActivateModule();
            }
            if (currentInputModule != null) currentInputModule.Process();
        }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
        EventSystem m_EventSystem;
        BaseEventData m_BaseEventData;

        protected EventSystem eventSystem { get { return m_EventSystem != null ? m_EventSystem : (m_EventSystem = GetComponent<EventSystem>()); } }

        public abstract void Process();

        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void DeactivateModule() { }
        public virtual void ActivateModule() { }
        public virtual void UpdateModule() { }
        public virtual bool IsModuleSupported() { return true; }

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (RaycastResult r in candidates)
                if (r.gameObject != null) return r;
            return new RaycastResult();
        }

        protected static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null) return null;
            for (Transform t1 = g1.transform; t1 != null; t1 = t1.parent)
                for (Transform t2 = g2.transform; t2 != null; t2 = t2.parent)
                    if (t1 == t2) return t1.gameObject;
            return null;
        }

        // Exit goes to the old object and its parents below the common root, enter to the new one and its parents.
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || currentPointerData.pointerEnter == null)
            {
                foreach (GameObject h in currentPointerData.hovered.ToArray()) ExecuteEvents.Execute(h, currentPointerData, ExecuteEvents.pointerExitHandler);
                currentPointerData.hovered.Clear();
                if (newEnterTarget == null)
                {
                    currentPointerData.pointerEnter = null;
                    return;
                }
            }
            if (currentPointerData.pointerEnter == newEnterTarget && newEnterTarget != null) return;
            GameObject commonRoot = FindCommonRoot(currentPointerData.pointerEnter, newEnterTarget);
            if (currentPointerData.pointerEnter != null)
            {
                for (Transform t = currentPointerData.pointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler);
                    currentPointerData.hovered.Remove(t.gameObject);
                }
            }
            currentPointerData.pointerEnter = newEnterTarget;
            for (Transform t = newEnterTarget.transform; t != null && t.gameObject != commonRoot; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(t.gameObject);
            }
        }

        protected virtual BaseEventData GetBaseEventData()
        {
            if (m_BaseEventData == null) m_BaseEventData = new BaseEventData(eventSystem);
            m_BaseEventData.Reset();
            return m_BaseEventData;
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;

        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (m_PointerData.TryGetValue(id, out data) || !create) return false;
            data = new PointerEventData(eventSystem);
            m_PointerData.Add(id, data);
            return true;
        }

        protected void DeselectIfSelectionChanged(GameObject currentOverGo, BaseEventData pointerEvent)
        {
            GameObject selectHandlerGO = ExecuteEvents.GetEventHandler<ISelectHandler>(currentOverGo);
            if (selectHandlerGO != eventSystem.currentSelectedGameObject) eventSystem.SetSelectedGameObject(null, pointerEvent);
        }

        protected virtual void ProcessMove(PointerEventData pointerEvent)
        {
            HandlePointerExitAndEnter(pointerEvent, pointerEvent.pointerCurrentRaycast.gameObject);
        }

        protected virtual void ProcessDrag(PointerEventData pointerEvent)
        {
            if (pointerEvent.pointerDrag == null || !pointerEvent.IsPointerMoving()) return;
            if (!pointerEvent.dragging)
            {
                float threshold = eventSystem.pixelDragThreshold;
                if (pointerEvent.useDragThreshold && (pointerEvent.pressPosition - pointerEvent.position).sqrMagnitude < threshold * threshold) return;
                ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.beginDragHandler);
                pointerEvent.dragging = true;
            }
            if (pointerEvent.pointerPress != pointerEvent.pointerDrag)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                pointerEvent.eligibleForClick = false;
                pointerEvent.pointerPress = null;
                pointerEvent.rawPointerPress = null;
            }
            ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.dragHandler);
        }
    }

    /// <summary>
    /// This stub does not override ShouldActivateModule, so the module is active whenever it is
    /// enabled; Unity's StandaloneInputModule asks to activate only on mouse movement, a mouse
    /// press or keyboard or gamepad input, or when forced.
    /// </summary>
    public class StandaloneInputModule : PointerInputModule
    {
        const float kClickInterval = 0.3f;

        protected StandaloneInputModule() { }

        /// <summary>
        /// Unity's StandaloneInputModule also sends move, submit and cancel events to the selection
        /// when navigation events are on; this stub only sends the update-selected event and then
        /// handles the mouse.
        /// </summary>
        public override void Process()
        {
            GameObject selected = eventSystem.currentSelectedGameObject;
            if (selected != null) ExecuteEvents.Execute(selected, GetBaseEventData(), ExecuteEvents.updateSelectedHandler);
            ProcessMouseEvent();
        }

        protected void ProcessMouseEvent()
        {
            PointerEventData ped;
            // Only the left mouse button is read here and no scroll delta is set; Unity also
            // processes the right and middle buttons and sends scroll events.
            bool created = GetPointerData(kMouseLeftId, out ped, true);
            ped.Reset();
            Vector2 pos = Input.mousePosition;
            ped.delta = created ? Vector2.zero : pos - ped.position;
            ped.position = pos;
            ped.button = PointerEventData.InputButton.Left;
            eventSystem.RaycastAll(ped, m_RaycastResultCache);
            ped.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();

            ProcessMousePress(ped, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
            ProcessMove(ped);
            if (Input.GetMouseButton(0)) ProcessDrag(ped);
        }

        void ProcessMousePress(PointerEventData ped, bool pressed, bool released)
        {
            GameObject currentOverGo = ped.pointerCurrentRaycast.gameObject;
            if (pressed)
            {
                ped.eligibleForClick = true;
                ped.delta = Vector2.zero;
                ped.dragging = false;
                ped.useDragThreshold = true;
                ped.pressPosition = ped.position;
                ped.pointerPressRaycast = ped.pointerCurrentRaycast;
                DeselectIfSelectionChanged(currentOverGo, ped);
                GameObject newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, ped, ExecuteEvents.pointerDownHandler);
                if (newPressed == null) newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
                float time = Time.unscaledTime;
                if (newPressed == ped.lastPress && time - ped.clickTime < kClickInterval) ped.clickCount++;
                else ped.clickCount = 1;
                ped.clickTime = time;
                ped.pointerPress = newPressed;
                ped.rawPointerPress = currentOverGo;
                ped.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);
                if (ped.pointerDrag != null) ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.initializePotentialDrag);
            }
            if (released)
            {
                ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerUpHandler);
                GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
                if (ped.pointerPress != null && ped.pointerPress == clickHandler && ped.eligibleForClick)
                    ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerClickHandler);
                else if (ped.pointerDrag != null && ped.dragging)
                    ExecuteEvents.ExecuteHierarchy(currentOverGo, ped, ExecuteEvents.dropHandler);
                ped.eligibleForClick = false;
                ped.pointerPress = null;
                ped.rawPointerPress = null;
                if (ped.pointerDrag != null && ped.dragging) ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.endDragHandler);
                ped.dragging = false;
                ped.pointerDrag = null;
                if (currentOverGo != ped.pointerEnter)
                {
                    HandlePointerExitAndEnter(ped, null);
                    HandlePointerExitAndEnter(ped, currentOverGo);
                }
            }
        }
    }
}
