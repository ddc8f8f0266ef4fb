// Stand-in for Unity's Graphic and MaskableGraphic: a UI element with color and material, hit by the pointer inside its rectangle.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static readonly List<Graphic> _enabled = new List<Graphic>();

        public virtual Color color { get; set; } = Color.white;

        public virtual Material material { get; set; }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected override void OnEnable()
        {
            if (!_enabled.Contains(this))
            {
                _enabled.Add(this);
            }
        }

        protected override void OnDisable()
        {
            _enabled.Remove(this);
        }

        internal static List<Graphic> Enabled()
        {
            _enabled.RemoveAll(g => g == null);
            return new List<Graphic>(_enabled);
        }

        // Hit rule: the screen point is taken as a world point (through the root canvas's worldCamera when it has one),
        // brought into the RectTransform's local space and tested against its rect; disabled canvases and
        // CanvasGroups that do not block raycasts let it through.
        internal bool IsHitBy(Vector2 screenPoint)
        {
            if (!raycastTarget || !isActiveAndEnabled || rectTransform == null || !Selectable.GroupsAllow(transform, true))
            {
                return false;
            }
            Canvas root = null;
            foreach (var c in GetComponentsInParent<Canvas>(true))
            {
                if (!c.enabled)
                {
                    return false;
                }
                root = c;
            }
            var world = new Vector3(screenPoint.x, screenPoint.y, 0f);
            if (root != null && root.worldCamera != null)
            {
                world = root.worldCamera.ScreenToWorldPoint(world);
            }
            var local = rectTransform.InverseTransformPoint(world);
            return rectTransform.rect.Contains(new Vector2(local.x, local.y));
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }
}
