/*
 * Plays a sprite array frame by frame with a fixed time per frame, leaving to subclasses how a
 * sprite is shown and what happens at the end. Update counts the timer down and advances one frame
 * each time it runs out; the countdown is scaled by the game's animation speed unless told to
 * ignore it. On the last frame, OnLoopEnded is called on every Update until a subclass resets or
 * stops the animation. Init swaps in a new sprite set and, unless told not to, restarts from frame
 * 0 and activates.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Animator
{
    public abstract class BaseAnimatorComponent : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] _sprites = default;
        [SerializeField]
        private float _timePerFrame = default;
        private bool _isActive = false;
        private float _timer = 0;
        private int _frameIndex = 0;
        private bool _ignoreGameSpeed;

        protected abstract void OnLoopEnded();
        protected abstract void ChangeSprite(Sprite sprite);

        protected virtual void Awake()
        {
            // Plays automatically only when the inspector supplied at least one sprite; the timer
            // is then 0, so the first Update jumps straight to frame 1.
            if (_sprites.Length > 0)
            {
                _isActive = true;
            }
        }

        private void Update()
        {
            if (!_isActive)
            {
                return;
            }

            if (_timer > 0)
            {
                // With AnimationSpeed 2 a frame elapses twice as fast; plain deltaTime is used
                // when there is no MainController or ignoreGameSpeed is set.
                _timer -= global::SceneMain.MainController.Instance != null && !_ignoreGameSpeed ? Time.deltaTime * global::SceneMain.MainController.Instance.AnimationSpeed : Time.deltaTime;
                return;
            }

            // With 4 sprites the last index is 3, so the loop-end hook runs once frame 3 has been
            // shown for its full time.
            if (_sprites.Length - 1 == _frameIndex)
            {
                OnLoopEnded();
                return;
            }

            // The timer is reset before advancing, so the new frame stays up for one full
            // _timePerFrame.
            ResetTimer();
            _frameIndex++;
            ChangeSprite(_sprites[_frameIndex]);
        }

        public virtual void Init(Sprite[] sprites, bool ignoreActivation = false, float? timePerFrame = null, bool ignoreGameSpeed = false)
        {
            _sprites = sprites;
            _ignoreGameSpeed = ignoreGameSpeed;
            if (timePerFrame != null)
            {
                _timePerFrame = (float)timePerFrame;
            }
            // With ignoreActivation the current frame index and active state are kept, and the new
            // sprites appear from the next advance.
            if (!ignoreActivation)
            {
                ResetAndUpdateSprite();
                Activate();
            }
        }

        public void Activate()
        {
            if (!_isActive)
            {
                _isActive = true;
            }
        }

        public void Deactivate()
        {
            if (_isActive)
            {
                _isActive = false;
                // Deactivating also clears the displayed sprite.
                ChangeSprite(null);
            }
        }

        protected void ResetAndUpdateSprite()
        {
            _frameIndex = 0;
            ChangeSprite(_sprites[_frameIndex]);
            ResetTimer();
        }

        private void ResetTimer()
        {
            _timer = _timePerFrame;
        }
    }
}
