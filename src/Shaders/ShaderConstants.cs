/*
 * Caches integer shader property ids from Shader.PropertyToID, so calls that set shader or
 * material properties can pass ids instead of strings. The ids are grouped in nested static
 * classes, and each group is initialized once, when it is first accessed.
 */
using UnityEngine;
namespace Shaders {
    public static class ShaderConstants {
        public static class ShaderGeneralProperty {
            /// <summary>
            /// Id for the _Texture property.
            /// </summary>
            public static readonly int TextureId = Shader.PropertyToID("_Texture");
        }

        /// <summary>
        /// Ids for the _Frame and _GridSize properties.
        /// </summary>
        public static class ShaderAnimatorProperty {
            public static readonly int FrameId = Shader.PropertyToID("_Frame");
            public static readonly int GridSizeId = Shader.PropertyToID("_GridSize");
        }

        /// <summary>
        /// Ids for the color swap properties: one target color and two source colors for each of
        /// light, primary and shadow, plus _IsActive, _Fuzziness and _Range.
        /// </summary>
        public static class ColorSwapShaderProperty {
            public static readonly int LightColorId = Shader.PropertyToID("_LightColor");
            public static readonly int LightColorSource1Id = Shader.PropertyToID("_LightColorSource1");
            public static readonly int LightColorSource2Id = Shader.PropertyToID("_LightColorSource2");
            public static readonly int PrimaryColorId = Shader.PropertyToID("_PrimaryColor");
            public static readonly int PrimaryColorSource1Id = Shader.PropertyToID("_PrimaryColorSource1");
            public static readonly int PrimaryColorSource2Id = Shader.PropertyToID("_PrimaryColorSource2");
            public static readonly int ShadowColorId = Shader.PropertyToID("_ShadowColor");
            public static readonly int ShadowColorSource1Id = Shader.PropertyToID("_ShadowColorSource1");
            public static readonly int ShadowColorSource2Id = Shader.PropertyToID("_ShadowColorSource2");
            public static readonly int IsActiveId = Shader.PropertyToID("_IsActive");
            public static readonly int FuzzinessId = Shader.PropertyToID("_Fuzziness");
            public static readonly int RangeId = Shader.PropertyToID("_Range");
        }
    }
}
