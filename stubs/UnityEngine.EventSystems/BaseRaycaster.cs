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
            return ComparePaths(DrawPath(a), DrawPath(b));
        }

        internal static void SortTopmostFirst<T>(List<T> items, System.Func<T, GameObject> objectOf)
        {
            var paths = new Dictionary<GameObject, List<int>>();
            foreach (var item in items)
            {
                var go = objectOf(item);
                if (go != null && !paths.ContainsKey(go))
                {
                    paths[go] = DrawPath(go);
                }
            }
            items.Sort((a, b) => ComparePaths(paths[objectOf(a)], paths[objectOf(b)]));
        }

        /// <summary>
        /// Hits are ordered only by hierarchy path: at the first differing index the higher index
        /// wins, and a deeper child beats its ancestor, so [0,2] sorts before [0,1]. Unity's
        /// EventSystem sorts by camera depth, sorting layer and order, depth and distance.
        /// </summary>
        private static int ComparePaths(List<int> pa, List<int> pb)
        {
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
