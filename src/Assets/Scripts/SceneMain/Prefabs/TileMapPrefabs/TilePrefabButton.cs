/*
 * Handles clicks on a tile's rotate or confirm button and forwards them to the TilePrefab. It can
 * also switch the confirm button's sprite set depending on whether the draft has blocked
 * locations.
 */
using SceneMain.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs
{
    public class TilePrefabButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private TilePrefab Prefab;
        [SerializeField] private Button _button;

        [SerializeField] private Mode Type;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only Confirm confirms; any other mode rotates.
            if (Type == Mode.Confirm)
            {
                Prefab.OnClick_Confirm();
            }
            else
            {
                Prefab.OnClick_Rotate();
            }
        }

        /// <summary>
        /// Blocked locations select the "nook" sprite set, otherwise the "ok" set. The selected and
        /// disabled states reuse the normal sprite, and the image is set to the normal sprite so
        /// the change shows at once.
        /// </summary>
        public void UpdateConfirmIcon(bool draftHasBlockedLocations)
        {
            Sprite normal;
            Sprite hover;
            Sprite press;
            if (draftHasBlockedLocations)
            {
                normal = AssetBundleLoader.GetSprite("nook");
                hover = AssetBundleLoader.GetSprite("nook_hover");
                press = AssetBundleLoader.GetSprite("nook_press");
            }
            else
            {
                normal = AssetBundleLoader.GetSprite("ok");
                hover = AssetBundleLoader.GetSprite("ok_hover");
                press = AssetBundleLoader.GetSprite("ok_press");
            }
            
            var buttonSpriteState = new SpriteState
            {
                highlightedSprite = hover,
                pressedSprite = press,
                selectedSprite = normal,
                disabledSprite = normal
            };

            _button.spriteState = buttonSpriteState;
            _button.image.sprite = normal;
        }
        
        /// <summary>
        /// Chosen per button in the inspector to decide which TilePrefab action a click triggers.
        /// </summary>
        [SerializeField]
        private enum Mode
        {
            Rotate,
            Confirm
        }
    }
}
