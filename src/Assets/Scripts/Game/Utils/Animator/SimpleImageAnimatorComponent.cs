/*
 * Loops an animation on a UI Image, resizing it to each frame's native size and moving its pivot
 * to the sprite's own pivot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils.Animator
{
    public class SimpleImageAnimatorComponent : BaseAnimatorComponent
    {
        [SerializeField]
        private Image _image = default;


        protected override void OnLoopEnded()
        {
            // Restarting at frame 0 makes the animation loop endlessly.
            ResetAndUpdateSprite();
        }

        protected override void ChangeSprite(Sprite sprite)
        {
            _image.sprite = sprite;
            // A null sprite, as passed by Deactivate, just clears the Image.
            if (sprite == null)
            {
                return;
            }
            _image.SetNativeSize();

            // sizeDelta after SetNativeSize times pixelsPerUnit gives the sprite size in pixels,
            // so dividing the pixel pivot normalises it: a 64×32 sprite with pivot (32, 8) gets
            // pivot (0.5, 0.25).
            var pixelSize = _image.rectTransform.sizeDelta * _image.pixelsPerUnit;
            var sourcePivot = sprite.pivot;
            var pivot = new Vector2(sourcePivot.x / pixelSize.x, sourcePivot.y / pixelSize.y);

            _image.rectTransform.pivot = pivot;
        }
    }
}
