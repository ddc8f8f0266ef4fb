/*
 * Wraps a MaterialPropertyBlock that a shader-based animator fills with the current frame index
 * and the sprite grid size.
 */
using UnityEngine;

namespace Utils.Animator.ShaderAnimator
{
    public interface IShaderAnimatorPropertyBlock
    {
        MaterialPropertyBlock PropertyBlock { get; } 

        void SetFrameProperty(int frameIndex);
        void SetDrawProperty(int gridSize);
    }
}
