/*
 * Keeps one MaterialPropertyBlock carrying the atlas grid size and current frame index for the
 * animation shader. The setters only change the block, so the caller must afterwards apply it to a
 * renderer with SetPropertyBlock.
 */
using UnityEngine;
using static Shaders.ShaderConstants;

namespace Utils.Animator.ShaderAnimator
{
    public class ShaderAnimatorPropertyBlock : IShaderAnimatorPropertyBlock
    {
        public MaterialPropertyBlock PropertyBlock { get; private set; } 
        public ShaderAnimatorPropertyBlock()
        {
            PropertyBlock = new MaterialPropertyBlock();
        }
        
        public void SetDrawProperty(int gridSize)
        {
            PropertyBlock.SetFloat(ShaderAnimatorProperty.GridSizeId, gridSize);
        }

        public void SetFrameProperty(int frameIndex)
        {
            PropertyBlock.SetInteger(ShaderAnimatorProperty.FrameId, frameIndex);
        }
    }
}
