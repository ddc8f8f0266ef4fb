// Stand-in for Unity's input modules: each frame the mouse is raycast into the UI, pointer enter and exit go to the objects under it, and a press and release on the same object is a click;
// a press that then moves the mouse 10 pixels (the EventSystem's drag threshold) begins a drag of the object pressed, and its release ends it.
// The host can point at a UI object by name (PointedObject), as the mouse over it would; the pointer leaves it when that is cleared.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

        protected EventSystem eventSystem
        {
            get { return GetComponent<EventSystem>(); }
        }

        public abstract void Process();

        public virtual bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (var candidate in candidates)
            {
                if (candidate.gameObject != null)
                {
                    return candidate;
                }
            }
            return new RaycastResult();
        }

        private static bool IsAncestorOrSelf(Transform ancestor, Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (t == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || currentPointerData.pointerEnter == null)
            {
                foreach (var hovered in currentPointerData.hovered.ToArray())
                {
                    ExecuteEvents.Execute(hovered, currentPointerData, ExecuteEvents.pointerExitHandler);
                }
                currentPointerData.hovered.Clear();
                if (newEnterTarget == null)
                {
                    currentPointerData.pointerEnter = null;
                    return;
                }
            }
            if (currentPointerData.pointerEnter == newEnterTarget)
            {
                return;
            }
            Transform commonRoot = null;
            if (currentPointerData.pointerEnter != null)
            {
                for (var t = currentPointerData.pointerEnter.transform; t != null && commonRoot == null; t = t.parent)
                {
                    if (IsAncestorOrSelf(t, newEnterTarget.transform))
                    {
                        commonRoot = t;
                    }
                }
                for (var t = currentPointerData.pointerEnter.transform; t != null && t != commonRoot; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler);
                    currentPointerData.hovered.Remove(t.gameObject);
                }
            }
            currentPointerData.pointerEnter = newEnterTarget;
            for (var t = newEnterTarget.transform; t != null && t != commonRoot; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(t.gameObject);
            }
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;

        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_PointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(eventSystem) { pointerId = id };
                m_PointerData.Add(id, data);
                return true;
            }
            return false;
        }

        protected PointerEventData GetLastPointerEventData(int id)
        {
            m_PointerData.TryGetValue(id, out var data);
            return data;
        }

        public override bool IsPointerOverGameObject(int pointerId)
        {
            var last = GetLastPointerEventData(pointerId);
            return last != null && last.pointerEnter != null;
        }
    }

    public class StandaloneInputModule : PointerInputModule
    {
        private const float DragThreshold = 10f;

        public static GameObject PointedObject { get; set; }

        /// <summary>
        /// Scroll, keyboard navigation, submit, cancel and touch are not handled here, unlike
        /// Unity's StandaloneInputModule.
        /// </summary>
        public override void Process()
        {
            var system = eventSystem;
            if (system == null)
            {
                return;
            }
            GetPointerData(kMouseLeftId, out var data, true);
            var position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            data.position = position;
            data.button = PointerEventData.InputButton.Left;
            system.RaycastAll(data, m_RaycastResultCache);
            var raycast = FindFirstRaycast(m_RaycastResultCache);
            if (PointedObject != null && PointedObject.activeInHierarchy)
            {
                raycast = new RaycastResult { gameObject = PointedObject, module = PointedObject.GetComponentInParent<UnityEngine.UI.GraphicRaycaster>() ?? system.GetComponent<UnityEngine.UI.GraphicRaycaster>() };
            }
            data.pointerCurrentRaycast = raycast;
            m_RaycastResultCache.Clear();
            var target = raycast.gameObject;
            HandlePointerExitAndEnter(data, target);
            // Only click and begin-drag handlers are looked up: no pointer-down event is sent and
            // nothing is selected. Unity sends pointerDown, selects the object and takes the drag
            // target from IDragHandler.
            if (Input.GetMouseButtonDown(0))
            {
                data.pointerPress = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                data.pointerDrag = ExecuteEvents.GetEventHandler<IBeginDragHandler>(target);
                data.pressPosition = position;
                data.eligibleForClick = true;
            }
            // No pointer-up or drop event is sent on release here, while Unity sends both.
            if (Input.GetMouseButtonUp(0))
            {
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                if (data.eligibleForClick && data.pointerPress != null && data.pointerPress == clickHandler)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
                }
                data.eligibleForClick = false;
                data.pointerPress = null;
                if (data.dragging)
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                }
                data.pointerDrag = null;
                data.dragging = false;
            }
            else if (data.pointerDrag != null && !data.dragging && (position - data.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                data.dragging = true;
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
            }
        }
    }
}
