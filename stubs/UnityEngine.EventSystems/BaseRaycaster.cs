// Stand-in for Unity's BaseRaycaster: the enabled raycasters that EventSystem.RaycastAll asks, and the draw order that sorts their hits.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        private static readonly List<BaseRaycaster> _raycasters = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        internal static List<BaseRaycaster> All()
        {
            _raycasters.RemoveAll(r => r == null || !r.isActiveAndEnabled);
            return new List<BaseRaycaster>(_raycasters);
        }

        protected override void OnEnable()
        {
            if (!_raycasters.Contains(this))
            {
                _raycasters.Add(this);
            }
        }

        protected override void OnDisable()
        {
            _raycasters.Remove(this);
        }

        private static List<int> DrawPath(GameObject go)
        {
            var path = new List<int>();
            for (var t = go.transform; t != null; t = t.parent)
            {
                path.Insert(0, t.parent != null ? t.GetSiblingIndex() : EngineLoop.RootIndex(t.gameObject));
            }
            return path;
        }

        internal static int CompareTopmostFirst(GameObject a, GameObject b)
        {
            var pa = DrawPath(a);
            var pb = DrawPath(b);
            for (var i = 0; i < pa.Count && i < pb.Count; i++)
            {
                if (pa[i] != pb[i])
                {
                    return pb[i].CompareTo(pa[i]);
                }
            }
            return pb.Count.CompareTo(pa.Count);
        }
    }
}
