// Stand-in for Unity's EventSystem: each frame its input module turns the mouse into pointer events; RaycastAll finds the UI under a screen point.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                return _systems.Count > 0 ? _systems[0] : null;
            }
        }

        public BaseInputModule currentInputModule
        {
            get
            {
                foreach (var module in GetComponents<BaseInputModule>())
                {
                    if (module.isActiveAndEnabled)
                    {
                        return module;
                    }
                }
                return null;
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Unlike Unity, this adds a GraphicRaycaster to the EventSystem's own object when
            // needed, so graphics with no raycaster above them still get hit; Unity never hits
            // those.
            UnityEngine.UI.GraphicRaycaster.EnsureFallback(gameObject);
            foreach (var raycaster in BaseRaycaster.All())
            {
                raycaster.Raycast(eventData, raycastResults);
            }
            BaseRaycaster.SortTopmostFirst(raycastResults, r => r.gameObject);
        }

        protected override void OnEnable()
        {
            if (!_systems.Contains(this))
            {
                _systems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
        }

        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            currentInputModule?.Process();
        }
    }
}
