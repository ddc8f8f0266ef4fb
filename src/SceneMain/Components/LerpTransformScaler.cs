/*
 * Eases a transform's uniform scale toward a target, one step for each call of LerpTransformScale
 * from the owner's update loop. Setting a target starts the easing, and it stops by clearing the
 * target once a step no longer changes the scale.
 */
using UnityEngine;

namespace SceneMain.Components
{
    public class LerpTransformScaler
    {
        private readonly Transform _transform;
        private float? _targetScale = null;

        private readonly float _standardScale;
        private readonly float _selectScale;
        private readonly float _lerpSpeed;
        
        public float? TargetScale => _targetScale;
        
        public LerpTransformScaler(Transform transform, float standardScale, float selectScale, float lerpSpeed)
        {
            _transform = transform;
            _standardScale = standardScale;
            _selectScale = selectScale;
            _lerpSpeed = lerpSpeed;
        }

        /// <summary>
        /// Leaves the standard and select scales at 0, so only SetTargetScale gives a meaningful
        /// target.
        /// </summary>
        public LerpTransformScaler(Transform transform, float lerpSpeed)
        {
            _transform = transform;
            _lerpSpeed = lerpSpeed;
        }

        public void LerpTransformScale(float deltaTime)
        {
            if (_targetScale.HasValue)
            {
                var lerp = _lerpSpeed * deltaTime;

                var targetScaleValue = _targetScale.Value;
                // Only the x component is read as the current scale, and the result is written to
                // all three axes.
                var currentScaleValue = _transform.localScale.x;
                
                // The factor is speed times delta, which SmoothStep clamps to 0..1. For example,
                // from 1 toward 2 with a factor of 0.16, the scale becomes about 1.069.
                var lerpValue = Mathf.SmoothStep(currentScaleValue, targetScaleValue, lerp);
                var isApproximateCurrentScaleReached = Mathf.Approximately(lerpValue, _transform.localScale.x);
                if (isApproximateCurrentScaleReached)
                {
                    _targetScale = null;
                }
                
                _transform.localScale = new Vector3(lerpValue, lerpValue, lerpValue);
            }
        }

        public void SetTargetScale(float value)
        {
            _targetScale = value;
        }

        public void SetSelectTargetScale()
        {
            _targetScale = _selectScale;
        }

        public void SetStandardTargetScale()
        {
            _targetScale = _standardScale;
        }

        /// <summary>
        /// Jumps straight to the standard scale and cancels any easing in progress.
        /// </summary>
        public void SetStandardScale()
        {
            _transform.localScale = new Vector3(_standardScale, _standardScale, _standardScale);
            _targetScale = null;
        }
    }
}
