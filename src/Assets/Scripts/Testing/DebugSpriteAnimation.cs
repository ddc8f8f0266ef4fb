/*
 * Plays the frames of a SpriteAnimation on a SpriteRenderer one after another in a coroutine, in
 * edit mode too because of ExecuteAlways. PlayAnimation keeps the running enumerator so
 * StopAnimation can stop that same run and clear the sprite.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace Testing.Animation
{
    [ExecuteAlways]
    public class DebugSpriteAnimation : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _deathRenderer;
        [SerializeField] private SpriteAnimation _spriteAnimation;

        private IEnumerator _animation;
        public void PlayAnimation()
        {
            if(_spriteAnimation == null || _deathRenderer == null)
                return;
            _animation = AnimationProcessing();
            StartCoroutine(_animation);
        }

        public void StopAnimation()
        {
            StopCoroutine(_animation);
            _animation = null;
            _deathRenderer.sprite = null;
        }

        private IEnumerator AnimationProcessing()
        {
            foreach (var sprite in _spriteAnimation.Sprites)
            {
                _deathRenderer.sprite = sprite;
                // Each frame lasts 1/Fps seconds, so Fps 10 holds each sprite for 0.1 s; the last
                // sprite stays shown after the loop ends.
                yield return new WaitForSeconds(1f / _spriteAnimation.Fps);
            }
        }
    }
}
