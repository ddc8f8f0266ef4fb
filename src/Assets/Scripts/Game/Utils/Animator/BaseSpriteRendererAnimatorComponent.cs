/*
 * Shows each animator frame on a SpriteRenderer, taken from the inspector or, if none is set, from
 * the same GameObject.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Animator
{
    public abstract class BaseSpriteRendererAnimatorComponent : BaseAnimatorComponent
    {
        [SerializeField]
        private SpriteRenderer _spriteRenderer = default;

        protected override void Awake()
        {
            // base.Awake runs first; it only sets the active flag and never draws a sprite.
            base.Awake();
            if (_spriteRenderer == null)
            {
                _spriteRenderer = GetComponent<SpriteRenderer>();
            }
        }

        protected override void ChangeSprite(Sprite sprite)
        {
            _spriteRenderer.sprite = sprite;
        }
    }
}
