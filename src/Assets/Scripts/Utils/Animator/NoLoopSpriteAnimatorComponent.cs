/*
 * Plays a sprite sequence once and stops. Init starts playback right away unless ignoreActivation
 * is set; when the base class reports the loop has ended, the component deactivates and notifies
 * the single registered end listener.
 */
using Assets.Scripts.Utils.Animator;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace Utils.Animator
{
    public class NoLoopSpriteAnimatorComponent : BaseSpriteRendererAnimatorComponent
    {
        private IAnimationEndListener _animationEndListener;

        public override void Init(Sprite[] sprites, bool ignoreActivation = false, float? timePerFrame = null,
            bool ignoreGameSpeed = false)
        {
            base.Init(sprites, ignoreActivation, timePerFrame, ignoreGameSpeed);
            if (!ignoreActivation)
            {
                PlayAnimation();
            }
        }

        public void AddAnimationEndListener(IAnimationEndListener animationEndListener)
        {
            // Replaces any listener set earlier; only one is kept.
            _animationEndListener = animationEndListener;
        }

        public void PlayAnimation()
        {
            Activate();
            ResetAndUpdateSprite();
        }

        protected override void OnLoopEnded()
        {
            Deactivate();
            _animationEndListener?.OnAnimationEnded();
        }
    }
}
