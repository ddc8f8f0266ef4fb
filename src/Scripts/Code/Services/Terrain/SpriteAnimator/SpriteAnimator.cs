/*
 * Plays sprite animations from a preset on one SpriteRenderer, looping each animation and calling
 * the end callback every time it completes. PlayAnimation may first insert a transition animation;
 * Update then starts the requested animation when the transition ends, without raising the
 * callback. Time runs at deltaTime × speed, and the shown frame is derived from elapsed time over
 * length each time a frame's worth of time passes. A change of animation also moves the renderer
 * to the new animation's sorting layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils.Animator.SpriteAnimator
{
    public class SpriteAnimator : IAnimator
    {
        private readonly SpriteRenderer _renderer;
        private readonly SpriteAnimationPreset _animationPreset;
        private readonly Dictionary<int, SpriteAnimationData> _animations;
        private float _animationLength;
        private float _frameLength;
        private float _animationSpeed;
        private bool _animationFreeze;
        private readonly Action<IAnimationData> _animationEndedAction;
        
        private SpriteAnimationData _currentAnimationData;
        /// <summary>
        /// Animation queued to start once the current transition finishes; null when no transition
        /// is running.
        /// </summary>
        private SpriteAnimationData _postTransitionAnimationData;
        private float _currentAnimationTime;
        private float _currentFrameTime;
        
        public IAnimationData CurrentAnimationData => _currentAnimationData;

        public SpriteAnimator(SpriteRenderer renderer, SpriteAnimationPreset animationPreset, float startAnimationSpeed,
            int startAnimation, bool isFreeze, Action<IAnimationData> animationEndedAction)
        {
            _renderer = renderer;
            _animationPreset = animationPreset;
            _animationFreeze = isFreeze;
            _animationEndedAction = animationEndedAction;

            _animations = animationPreset.Animations;

            // An unknown start code only logs, leaving no current animation, so Update stays idle.
            PlayAnimation(startAnimation);
            SetSpeed(startAnimationSpeed);
        }

        public void Update()
        {
            if (_animationSpeed <= 0 || _animationFreeze || _currentAnimationData == null)
            {
                return;
            }

            var speed = Time.deltaTime * _animationSpeed;

            _currentAnimationTime += speed;
            if (_currentAnimationTime >= _animationLength)
            {
                // A finished transition is replaced by its queued animation and never reaches the
                // end callback.
                if (_postTransitionAnimationData != null)
                {
                    PlayAnimationInner(_postTransitionAnimationData);
                    return;
                }

                // The callback gets the finished animation and runs before the loop restarts at
                // time 0.
                _animationEndedAction?.Invoke(_currentAnimationData);
                ResetAnimation();
                return;
            }

            _currentFrameTime += speed;
            if (_currentFrameTime > _frameLength)
            {
                UpdateFrame();
            }
        }

        public void SetSpeed(float speed)
        {
            _animationSpeed = speed;
        }

        public void Freeze()
        {
            _animationFreeze = true;
        }

        public void UnFreeze()
        {
            _animationFreeze = false;
        }

        public void PlayAnimation(int code)
        {
            // On an unknown code, the error is logged and the current animation keeps playing.
            if (!_animations.TryGetValue(code, out SpriteAnimationData animationData))
            {
                Debug.LogError(
                    $"SpriteAnimator - UpdateFrame: Animation missing! _animationPreset.Code={_animationPreset.Code}, {nameof(_animationPreset.AnimationSet)}={_animationPreset.AnimationSet}, " +
                    $"index={code}");
                return;
            }

            // The transition is chosen by the current animation, before it is replaced.
            if (HasTransitionAnimation(animationData, _currentAnimationData,
                out SpriteAnimationData transitionAnimation))
            {
                PlayAnimationInner(transitionAnimation, animationData);
            }
            else
            {
                PlayAnimationInner(animationData);
            }
        }

        public void SwapAnimation()
        {
            if (_currentAnimationData?.AnimationForSwap != null)
            {
                // Only the data is swapped; time and length stay, so playback continues at the
                // same progress in the swap animation's sprites.
                _currentAnimationData = _currentAnimationData.AnimationForSwap;
            }
        }

        public void Activate()
        {
            ResetAnimation();
        }

        public void Deactivate()
        {
            _renderer.sprite = null;
        }
        
        private void PlayAnimationInner(SpriteAnimationData newAnimation, SpriteAnimationData postTransitionAnimation = null)
        {
            SpriteAnimationData oldAnimationData = _currentAnimationData;
            _currentAnimationData = newAnimation;
            _postTransitionAnimationData = postTransitionAnimation;
            int spriteCount = newAnimation.Sprites.Length;
            // Length uses at least one sprite here, but ResetAnimation then recomputes length from
            // the real sprite count, so an empty animation ends up with zero length.
            if (spriteCount < 1)
            {
                spriteCount = 1;
            }
            
            // Example: 6 sprites at 12 fps give a length of 0.5 s and a frame length of 1/12 s.
            _animationLength = (float)spriteCount / newAnimation.Fps;
            _frameLength = _animationLength / spriteCount;
            // A death animation always plays, even on a frozen animator.
            if (newAnimation.IsDeathAnimation)
            {
                UnFreeze();
            }

            ResetAnimation(_currentAnimationData.RandomStart);
            // Compares against the animation replaced above, so the layer is set on the first play
            // or when it differs.
            TryUpdateSpriteSortingLayer(oldAnimationData, _currentAnimationData);
        }

        private bool HasTransitionAnimation(SpriteAnimationData animation, SpriteAnimationData currentAnimation,
            out SpriteAnimationData transitionAnimation)
        {
            transitionAnimation = null;
            if (animation.TransitionAnimations == null)
            {
                return false;
            }

            // The first match in list order wins; an entry with null PrevAnimationCodes matches
            // even when nothing was playing.
            for (int i = 0; i < animation.TransitionAnimations.Count; i++)
            {
                SpriteAnimationData sa = animation.TransitionAnimations[i];
                if (sa.PrevAnimationCodes == null)
                {
                    transitionAnimation = sa;
                    return true;
                }

                if (currentAnimation != null && sa.PrevAnimationCodes.Contains(currentAnimation.Code))
                {
                    transitionAnimation = sa;
                    return true;
                }
            }

            return false;
        }

        private void TryUpdateSpriteSortingLayer(SpriteAnimationData oldAnimationData, SpriteAnimationData newAnimationData)
        {
            if (oldAnimationData == null || oldAnimationData.SortingLayerId != newAnimationData.SortingLayerId)
            {
                _renderer.sortingLayerID = newAnimationData.SortingLayerId;
            }
        }
        
        private void UpdateFrame()
        {
            int frameCount = _currentAnimationData.Sprites.Length;
            if (frameCount > 0)
            {
                // A time at or beyond the length wraps to 0 and shows the first frame.
                if (_currentAnimationTime <= 0 || _currentAnimationTime >= _animationLength)
                {
                    _currentAnimationTime = 0;
                    ShowFrame(0, frameCount);
                }
                else
                {
                    if (_animationLength > 0)
                    {
                        float progress = _currentAnimationTime / _animationLength;
                        // Flooring keeps the index inside the sprites: at 0.3 s of 0.5 s with 6
                        // sprites, 6 × 0.6 = 3.6 gives index 3.
                        int nextFrameIndex = Mathf.FloorToInt(frameCount * progress);
                        ShowFrame(nextFrameIndex, frameCount);
                    }
                }
            }

            _currentFrameTime = 0;
        }

        private void ShowFrame(int nextFrameIndex, int frameCount)
        {
            // An out-of-range index is logged instead of shown, and the previous sprite stays.
            if (nextFrameIndex < frameCount)
            {
                _renderer.sprite = _currentAnimationData.Sprites[nextFrameIndex];
            }
            else
            {
                Debug.LogError(
                    $"SpriteAnimator - UpdateFrame: Sprite is missing! _animationPreset.Code={_animationPreset.Code}, {nameof(_animationPreset.AnimationSet)}={_animationPreset.AnimationSet}, " +
                    $"_currentAnimation={_currentAnimationData.Name}, {nameof(frameCount)}={frameCount}, {nameof(nextFrameIndex)}={nextFrameIndex}");
            }
        }

        private void ResetAnimation(bool randomStart = false)
        {
            if (_currentAnimationData == null)
            {
                return;
            }

            int frameCount = _currentAnimationData.Sprites.Length;
            _animationLength = (float)frameCount / _currentAnimationData.Fps;
            // A random start begins anywhere in the animation, and UpdateFrame draws the matching
            // frame at once.
            _currentAnimationTime = randomStart ? UnityEngine.Random.Range(0, _animationLength) : 0;
            _currentFrameTime = 0;
            UpdateFrame();
        }
    }
}
