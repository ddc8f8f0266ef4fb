/*
 * Material bound to the color swap shader graph, which is found by name once, when the static
 * field initializes. One constructor also sets _MainTex, and a lazily created instance is shared
 * through GetSharedMaterial.
 */
using UnityEngine;

namespace Assets.Shaders.ColorSwap
{
    /// <summary>
    /// Material using the color swap shader, with a lazily created shared instance.
    /// </summary>
    public class ColorSwapMaterial
        : Material
    {
        private const string SpriteAnimationName = "Shader Graphs/ColorSwap";
        private static readonly Shader ColorSwapShader = Shader.Find(SpriteAnimationName);
        
        public ColorSwapMaterial()
            : base(ColorSwapShader)
        {
        }

        public ColorSwapMaterial(Texture2D texture)
            : base(ColorSwapShader)
        {
            SetTexture(Shader.PropertyToID("_MainTex"), texture);
        }
        
        private static ColorSwapMaterial _shaderMaterial = null;
        public static ColorSwapMaterial GetSharedMaterial()
        {
            // Unity's overloaded null check also treats a destroyed material as null, so a new
            // shared instance is created in that case too.
            if (_shaderMaterial == null)
            {
                _shaderMaterial = new ColorSwapMaterial();
            }

            return _shaderMaterial;
        }
    }
}
