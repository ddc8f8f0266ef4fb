// Stand-in for Unity's Selectable: interactable state (also switched off by a CanvasGroup above), its target graphic and sprite states.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Interactable state and target graphic: IsInteractable also needs every enabled CanvasGroup
    /// above to allow it, and unlike Unity the walk never stops at a group that ignores parent
    /// groups.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        private Graphic _targetGraphic;

        public bool interactable { get; set; } = true;

        public SpriteState spriteState { get; set; }

        public Image image
        {
            get { return _targetGraphic as Image; }
        }

        public virtual bool IsInteractable()
        {
            return interactable && GroupsAllow(transform, false);
        }

        internal static bool GroupsAllow(Transform from, bool raycasts)
        {
            for (var t = from; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !(raycasts ? group.blocksRaycasts : group.interactable))
                {
                    return false;
                }
            }
            return true;
        }

        protected override void Awake()
        {
            if (_targetGraphic == null)
            {
                _targetGraphic = GetComponent<Graphic>();
            }
        }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }
}
