// Stand-in for Unity's GraphicRaycaster: hits the graphics below it (Graphic.IsHitBy), topmost (last drawn) first.
// Graphics with no GraphicRaycaster above them are hit by the one that the EventSystem keeps on its own object.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        private bool _coversUnowned;

        internal static void EnsureFallback(GameObject eventSystemObject)
        {
            foreach (var r in eventSystemObject.GetComponents<GraphicRaycaster>())
            {
                if (r._coversUnowned)
                {
                    return;
                }
            }
            eventSystemObject.AddComponent<GraphicRaycaster>()._coversUnowned = true;
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<Graphic>();
            foreach (var graphic in Graphic.Enabled())
            {
                var owner = graphic.GetComponentInParent<GraphicRaycaster>();
                if ((owner == this || (owner == null && _coversUnowned)) && graphic.IsHitBy(eventData.position))
                {
                    hits.Add(graphic);
                }
            }
            SortTopmostFirst(hits, h => h.gameObject);
            foreach (var hit in hits)
            {
                resultAppendList.Add(new RaycastResult { gameObject = hit.gameObject, module = this });
            }
        }
    }
}
