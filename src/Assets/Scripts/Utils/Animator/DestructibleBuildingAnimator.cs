/*
 * Drives a building's one-shot restore and destroy sprite animations from UI tick messages. The
 * constructor looks up the destroy animation and its frame events in game data, keeps the restore
 * animation it is given, and registers for UiTick. On each tick, Consume runs the update step that
 * PlayAnimationInner last installed, and AnimationEnd clears that step so later ticks do nothing.
 * The restore path also fades the chosen building renderers from transparent to opaque over the
 * restore animation's length, while the destroy path reports frame events to the listener. Both
 * paths scale time by MainController's AnimationSpeed.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace Utils.Animator
{
    public class DestructibleBuildingAnimator : BaseEntity, IConsumer<UiTickEventArgs, UiEvent>
    {
        private readonly SpriteRenderer[] _inConstructionBuildingRenderers;
        private readonly SpriteRenderer[] _aliveBuildingRenderers;
        private readonly SpriteRenderer _spriteRenderer;
        private readonly IAnimationWithEventsListener _listener;
        private readonly SpriteAnimation _restoreAnimation;
        private readonly SpriteAnimation _destroyAnimation;
        private readonly float _restoreAnimationTime;
        /// <summary>
        /// Template mapping frame index to event code. Each destroy playback works on a copy, so
        /// fired events can be removed without losing them for the next playback.
        /// </summary>
        private readonly Dictionary<int, string> _destroyAnimationEvents;

        /// <summary>
        /// Per-tick step for the running animation, or null when nothing plays; Consume skips null.
        /// </summary>
        private Action<float> _currentAnimationUpdate;
        private SpriteRenderer[] _currentFadeRenderers;
        private Sprite[] _currentAnimationSprites;
        private float _timePerFrame;
        private float _animationFrameTimer;
        /// <summary>
        /// Seconds of fade left; counts down from _restoreAnimationTime.
        /// </summary>
        private float _fadeTimer;
        private int _frameIndex;
        private Dictionary<int, string> _currentDestroyAnimationEvents;

        /// <summary>
        /// Relies on the animation type's bool conversion, as the constructor's check on
        /// restoreAnimation does.
        /// </summary>
        public bool HasRestoreAnimation => (bool)_restoreAnimation;
        public bool HasDestroyAnimation => (bool)_destroyAnimation;

        public DestructibleBuildingAnimator(SpriteRenderer spriteRenderer, IAnimationWithEventsListener listener,
            string destroyAnimationWithEventCode, SpriteAnimation restoreAnimation,
            SpriteRenderer[] inConstructionBuildingRenderers, SpriteRenderer[] aliveBuildingRenderers)
        {
            _listener = listener;
            _spriteRenderer = spriteRenderer;
            _inConstructionBuildingRenderers = inConstructionBuildingRenderers;
            _aliveBuildingRenderers = aliveBuildingRenderers;

            // Without a code, the destroy animation and its events stay null and
            // TryPlayDestroyAnimation returns false.
            if (!string.IsNullOrEmpty(destroyAnimationWithEventCode))
            {
                AnimationWithEventModel destroyAnimationWithEvent =
                    GameDataManager.Instance.AnimationsWithEvents.GetItem(destroyAnimationWithEventCode);

                _destroyAnimation =
                    MainController.Instance.SpriteAnimationCache.GetAnimation(destroyAnimationWithEvent
                        .SpriteAnimationName);
                _destroyAnimationEvents = new Dictionary<int, string>();
                foreach (KeyValuePair<int, string> pair in destroyAnimationWithEvent.FrameEvents)
                {
                    (int index, string eventCode) = pair;
                    _destroyAnimationEvents.Add(index, eventCode);
                }
            }

            if (restoreAnimation)
            {
                _restoreAnimation = restoreAnimation;
                // Total playback seconds: 6 sprites at 12 fps give 1/12 × 6 = 0.5, which is also
                // the fade length.
                _restoreAnimationTime = 1.0f / _restoreAnimation.Fps * _restoreAnimation.Sprites.Length;
            }

            // Nothing animates until this registration delivers UiTick messages to Consume.
            UiMessenger.Register(UiEvent.UiTick, this);
        }

        public void TryPlayRestoreAnimation(BuildingState state)
        {
            if (_restoreAnimation != null)
            {
                // Any state other than Alive fades the in-construction renderers.
                _currentFadeRenderers = state == BuildingState.Alive
                    ? _aliveBuildingRenderers
                    : _inConstructionBuildingRenderers;

                // Starting fully transparent lets RestoreAnimationUpdate raise alpha toward 1.
                foreach (SpriteRenderer spriteRenderer1 in _currentFadeRenderers)
                {
                    Color color = spriteRenderer1.color;
                    color.a = 0;
                    spriteRenderer1.color = color;
                }

                _fadeTimer = _restoreAnimationTime;
                PlayAnimationInner(RestoreAnimationUpdate, _restoreAnimation);
            }
        }

        public bool TryPlayDestroyAnimation()
        {
            if (_destroyAnimation != null)
            {
                // Each playback starts from the full event set.
                _currentDestroyAnimationEvents = new Dictionary<int, string>(_destroyAnimationEvents);
                PlayAnimationInner(DestroyAnimationUpdate, _destroyAnimation);
                return true;
            }

            return false;
        }

        private void PlayAnimationInner(Action<float> updateAction, SpriteAnimation animation)
        {
            _currentAnimationUpdate = updateAction;
            _currentAnimationSprites = animation.Sprites;
            _timePerFrame = 1.0f / animation.Fps;
            // The first frame holds for one full frame time before the update step advances.
            _animationFrameTimer = _timePerFrame;
            _frameIndex = 0;
            ChangeSprite(_currentAnimationSprites[0]);
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            _currentAnimationUpdate?.Invoke(eventArgs.DeltaTime);
        }

        private void ChangeSprite(Sprite sprite)
        {
            _spriteRenderer.sprite = sprite;
        }

        /// <summary>
        /// The sprite is cleared at the end, so the animator leaves nothing drawn; the listener may
        /// be null.
        /// </summary>
        private void AnimationEnd()
        {
            ChangeSprite(null);
            _listener?.OnAnimationEnded();
            _currentAnimationUpdate = null;
        }

        private void RestoreAnimationUpdate(float deltaTime)
        {
            var adjustedDeltaTime = deltaTime * MainController.Instance.AnimationSpeed;

            // The frame advances only on a tick after the timer has dropped to zero or below, and
            // that tick does not subtract its delta from the fresh timer.
            if (_animationFrameTimer > 0)
            {
                _animationFrameTimer -= adjustedDeltaTime;
            }
            else
            {
                _animationFrameTimer = _timePerFrame;
                _frameIndex++;

                // Running past the last sprite ends the animation before the fade step, so the
                // fade stops at whatever alpha it reached on the previous tick.
                if (_frameIndex >= _currentAnimationSprites.Length)
                {
                    AnimationEnd();
                    return;
                }

                ChangeSprite(_currentAnimationSprites[_frameIndex]);
            }

            if (_fadeTimer > 0)
            {
                // Alpha is the fraction of fade time elapsed after this tick: with 0.5 s total,
                // 0.5 s left and an adjusted delta of 0.1, alpha = 1 − 0.4/0.5 = 0.2.
                float newAlpha = 1 - (_fadeTimer - adjustedDeltaTime) / _restoreAnimationTime;
                foreach (SpriteRenderer spriteRenderer1 in _currentFadeRenderers)
                {
                    Color color = spriteRenderer1.color;
                    color.a = newAlpha;
                    spriteRenderer1.color = color;
                }

                _fadeTimer -= adjustedDeltaTime;
            }
        }

        private void DestroyAnimationUpdate(float deltaTime)
        {
            var adjustedDeltaTime = deltaTime * MainController.Instance.AnimationSpeed;
            if (_animationFrameTimer > 0)
            {
                _animationFrameTimer -= adjustedDeltaTime;
                return;
            }

            _animationFrameTimer = _timePerFrame;
            _frameIndex++;

            // The frame index is incremented before the lookup, so an event keyed at 0 is never
            // raised, and one keyed at the sprite count fires on the same tick the animation ends.
            if (_currentDestroyAnimationEvents != null
                && _currentDestroyAnimationEvents.TryGetValue(_frameIndex, out var eventCode))
            {
                _listener?.OnAnimationEvent(eventCode);
                // Removal keeps an event from firing twice during this playback.
                _currentDestroyAnimationEvents.Remove(_frameIndex);
            }

            if (_frameIndex >= _currentAnimationSprites.Length)
            {
                AnimationEnd();
                return;
            }

            ChangeSprite(_currentAnimationSprites[_frameIndex]);
        }
    }
}
