/*
 * Builds a material from the sprite-animation shader graph with the given texture. The shader is
 * looked up by name once, when the class is first used, and a missing shader is reported in the
 * log.
 */
using UnityEngine;
using static Shaders.ShaderConstants;

namespace Utils.Animator.ShaderAnimator
{
    public class ShaderAnimatorMaterial : Material
    {
        private const string SpriteAnimationName = "Shader Graphs/SpriteAnimation";

        private static readonly Shader AnimationShader = Shader.Find(SpriteAnimationName);

        public ShaderAnimatorMaterial(Texture texture) : base(AnimationShader)
        {
            if (!AnimationShader)
            {
                Debug.LogError($"`{SpriteAnimationName}` shader not found. Make sure the shader is included to the build.");
            }

            SetTexture(ShaderGeneralProperty.TextureId, texture);
        }
    }
}
