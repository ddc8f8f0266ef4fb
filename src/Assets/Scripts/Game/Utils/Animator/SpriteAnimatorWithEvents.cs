/*
 * Plays a sprite animation frame by frame on a SpriteRenderer, driven by UI tick messages, and
 * tells a listener when mapped frames are reached and when the last frame has run out. The
 * constructor loads the animation model and cached sprites and, unless told otherwise, starts
 * playback. PlayAnimation resets to frame zero and subscribes to ticks. Consume counts down a
 * per-frame timer and advances the frame index, whose setter raises frame events. Non-looped
 * playback clears the sprite and unsubscribes when it finishes.
 */
using System.Collections.Generic;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Utils.Animator
{
    public class SpriteAnimatorWithEvents : BaseEntity, IConsumer<UiTickEventArgs, UiEvent>
    {
        public bool IsActive { get; private set; }

        private float _timer;
        private int _frameIndex;

        /// <summary>
        /// The event mapped to the new index fires before the index is stored. Assigning the
        /// current value again does nothing, so resetting to 0 while already at 0 raises no event.
        /// </summary>
        private int FrameIndex
        {
            get => _frameIndex;
            set
            {
                if (_frameIndex == value)
                {
                    return;
                }
                if (_animationEvents != null && _animationEvents.TryGetValue(value, out string eventName))
                {
                    _listener?.OnAnimationEvent(eventName);
                }

                _frameIndex = value;
            }
        }

        private readonly bool _isLooped;
        private readonly IAnimationWithEventsListener _listener;
        private readonly Sprite[] _sprites;
        private readonly float _timePerFrame;
        private readonly Dictionary<int, string> _animationEvents;
        private readonly SpriteRenderer _spriteRenderer;


        public SpriteAnimatorWithEvents(SpriteRenderer spriteRenderer, string animationWithEventsName, IAnimationWithEventsListener listener, bool ignoreActivation = false, bool isLooped = false)
        {
            _listener = listener;
            _spriteRenderer = spriteRenderer;

            var model = GameDataManager.Instance.AnimationsWithEvents.GetItem(animationWithEventsName);
            var sprites = MainController.Instance.SpriteAnimationCache.GetAnimation(model.SpriteAnimationName);

            _sprites = sprites.Sprites;
            // Seconds per frame, for example 12 fps gives about 0.083 s.
            _timePerFrame = 1f / sprites.Fps;
            _isLooped = isLooped;

            _animationEvents = new Dictionary<int, string>();
            foreach (var (frameIndex, eventName) in model.FrameEvents)
            {
                // Add throws if FrameEvents lists the same frame index twice.
                _animationEvents.Add(frameIndex, eventName);
            }

            if (!ignoreActivation)
            {
                PlayAnimation();
            }
        }

        public void PlayAnimation()
        {
            if (!IsActive)
            {
                IsActive = true;
            }
            ResetAnimation();
            UiMessenger.Register(UiEvent.UiTick, this);
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            if (!IsActive)
            {
                return;
            }

            // The timer counts down and is scaled by AnimationSpeed when a MainController exists.
            // The frame only advances on the first tick after the timer reaches zero or below, and
            // then the timer refills.
            if (_timer > 0)
            {
                _timer -= MainController.Instance!= null ? Time.deltaTime * MainController.Instance.AnimationSpeed : Time.deltaTime;
                return;
            }
            _timer = _timePerFrame;

            // When the last frame has elapsed, the listener is told first. A looped animation then
            // restarts at frame 0, while a non-looped one stops and blanks the renderer.
            if (_sprites.Length - 1 == FrameIndex)
            {
                _listener?.OnAnimationEnded();

                if (_isLooped)
                {
                    ResetAnimation();
                }
                else
                {
                    IsActive = false;
                    _spriteRenderer.sprite = null;
                    UiMessenger.Remove(UiEvent.UiTick, this);
                    return;
                }
            }
            else
            {
                FrameIndex += 1;
            }

            ChangeSprite(_sprites[FrameIndex]);
        }

        private void ResetAnimation()
        {
            _timer = _timePerFrame;
            FrameIndex = 0;
            ChangeSprite(IsActive ? _sprites[FrameIndex] : null);
        }

        private void ChangeSprite(Sprite sprite)
        {
            _spriteRenderer.sprite = sprite;
        }
    }
}
