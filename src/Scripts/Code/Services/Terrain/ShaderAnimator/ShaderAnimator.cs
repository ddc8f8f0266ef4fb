/*
 * Animates a sprite by choosing frames from an atlas texture in a shader rather than swapping
 * sprites. The constructor gives the renderer a new material for the atlas, a fixed render sprite
 * and a property block holding the grid size, then starts the requested animation. Each Update
 * advances time by deltaTime × speed and, once a frame's worth of time has passed, writes the
 * frame index into the property block. At the end of an animation it invokes the end callback and
 * loops from the start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils.Animator.ShaderAnimator
{
    public class ShaderAnimator : IAnimator
    {
        private readonly SpriteRenderer _renderer;
        private readonly Dictionary<int, ShaderAnimationData> _animations;
        private readonly IShaderAnimatorPropertyBlock _propertyBlock;
        private float _animationLength;
        private float _frameLength;
        private float _animationSpeed;
        private bool _animationFreeze;
        private ShaderAnimationData _currentAnimationData;
        private float _currentAnimationTime;
        private float _currentFrameTime;
        private readonly Action _animationEndedAction;
        
        public IAnimationData CurrentAnimationData => _currentAnimationData;

        public ShaderAnimator(SpriteRenderer renderer, Texture atlasTexture, Sprite renderSprite, int textureGridSize, 
            Dictionary<int, ShaderAnimationData> animations, float startAnimationSpeed, int startAnimation, bool isFreeze, Action animationEndedAction)
        {
            _renderer = renderer;
            _animationFreeze = isFreeze;
            _propertyBlock = new ShaderAnimatorPropertyBlock();
            _propertyBlock.SetDrawProperty(textureGridSize);
            _animationEndedAction = animationEndedAction;

            _animations = animations;
            ShaderAnimatorMaterial runtimeMaterial = new ShaderAnimatorMaterial(atlasTexture);
            _renderer.sharedMaterial = runtimeMaterial;
            _renderer.sprite = renderSprite;
            // UpdateFrame applies the block again after each frame change.
            _renderer.SetPropertyBlock(_propertyBlock.PropertyBlock);

            // If startAnimation is not in the dictionary, an error is logged and Update does
            // nothing until a later PlayAnimation succeeds.
            PlayAnimation(startAnimation);
            SetSpeed(startAnimationSpeed);
        }

        public void Update()
        {
            // Zero or negative speed, a freeze, or no current animation halts time entirely.
            if (_currentAnimationData == null || _animationSpeed <= 0 || _animationFreeze)
            {
                return;
            }
            
            var speed = Time.deltaTime * _animationSpeed;
            
            _currentAnimationTime += speed;
            if (_currentAnimationTime >= _animationLength)
            {
                // The callback runs before the reset; afterwards the animation loops from time 0,
                // not from a random start.
                _animationEndedAction?.Invoke();
                ResetAnimation();
                return;
            }

            _currentFrameTime += speed;
            // Frame time only triggers a redraw; which frame is drawn comes from the total elapsed
            // time in UpdateFrame.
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
            if (_animations.TryGetValue(code, out ShaderAnimationData animationData))
            {
                _currentAnimationData = animationData;
                int frameCount = _currentAnimationData.EndFrame - _currentAnimationData.StartFrame;
                // With StartFrame 4, EndFrame 12 and 8 fps, this gives 8 frames, a length of 1 s
                // and a frame length of 0.125 s. Equal start and end frames give zero length, so
                // every Update reports an end.
                _animationLength = (float) frameCount / animationData.Fps;
                _frameLength = _animationLength / frameCount;
                ResetAnimation(_currentAnimationData.RandomStart);
            }
            else
            {
                Debug.LogError($"Wrong animation code {code}");
            }
        }
        
        public void SwapAnimation()
        {
            throw new NotSupportedException();
        }

        public void Activate()
        {
            ResetAnimation();
        }

        public void Deactivate()
        {
            _renderer.sprite = null;
        }

        private void UpdateFrame()
        {
            // Right after a reset, the start frame is drawn directly.
            if (_currentAnimationTime < 0.01f)
            {
                _propertyBlock.SetFrameProperty(_currentAnimationData.StartFrame);
                _renderer.SetPropertyBlock(_propertyBlock.PropertyBlock);
            }
            else
            {
                float progress = _currentAnimationTime / _animationLength;
                int frameCount = _currentAnimationData.EndFrame - _currentAnimationData.StartFrame;

                // Rounding to nearest lets EndFrame itself be drawn: in the example above, at 0.95
                // s, 8 × 0.95 = 7.6 rounds to 8, giving frame 12.
                int nextFrameIndex = _currentAnimationData.StartFrame + Mathf.RoundToInt(frameCount * progress);

                _propertyBlock.SetFrameProperty(nextFrameIndex);
                _renderer.SetPropertyBlock(_propertyBlock.PropertyBlock);
            }
            
            _currentFrameTime = 0;
        }

        private void ResetAnimation(bool randomStart = false)
        {
            if (_currentAnimationData == null)
            {
                return;
            }

            // A random start sets the time anywhere within the length, and UpdateFrame draws the
            // matching middle frame at once.
            _currentAnimationTime = randomStart ? UnityEngine.Random.Range(0f, _animationLength) : 0;
            _currentFrameTime = 0;
            UpdateFrame();
        }
    }
}
