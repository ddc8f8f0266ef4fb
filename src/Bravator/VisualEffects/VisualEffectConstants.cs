/*
 * Holds cached shader property IDs for visual effect parameters and maps element codes to visual
 * effect assets stored under Resources. GetVfxAssetByElement first asks the private name lookup
 * and calls Resources.Load only when a name comes back, so an element without a mapped name yields
 * null without any load attempt.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine;
using UnityEngine.VFX;

namespace Bravator.VisualEffects
{
    public static class VisualEffectConstants
    {
        /// <summary>
        /// Each ID is computed once, when the class is first initialized, so code that sets effect
        /// properties can pass ints instead of hashing the name strings on every call.
        /// </summary>
        public static class ShaderIds
        {
            public static int LocalTexture = Shader.PropertyToID("LocalTexture");
            public static int WorldTexture = Shader.PropertyToID("WorldTexture");
            public static int LocalParticleCount = Shader.PropertyToID("LocalParticleCount");
            public static int WorldParticleCount = Shader.PropertyToID("WorldParticleCount");
            public static int Color = Shader.PropertyToID("Color");
            public static int Size = Shader.PropertyToID("Size");
            public static int SizeOffsetMultiplier = Shader.PropertyToID("SizeOffsetMultiplier");
            public static int AnimationSpeed = Shader.PropertyToID("AnimationSpeed");
            public static int Intensity = Shader.PropertyToID("Intensity");

        }

        /// <summary>
        /// Null results come from two paths: no mapped name, or Resources.Load finding no
        /// VisualEffectAsset at that path.
        /// </summary>
        public static VisualEffectAsset GetVfxAssetByElement(ElementCode code)
        {
            var assetName = GetVfxAssetNameByElement(code);
            return !string.IsNullOrEmpty(assetName)
                ? Resources.Load<VisualEffectAsset>(assetName)
                : null;
        }
        
        /// <summary>
        /// Names are Resources paths without extension; the default branch turns every other
        /// ElementCode value into null.
        /// </summary>
        private static string GetVfxAssetNameByElement(ElementCode code)
        {
            switch (code)
            {
                case ElementCode.Fire: return "Bravator_fire_element_vfx";
                case ElementCode.Water: return "Bravator_water_element_vfx";
                case ElementCode.Wind: return "Bravator_wind_element_vfx";
                case ElementCode.Earth: return "Bravator_earth_element_vfx";
                case ElementCode.Fury: return "Bravator_fury_element_vfx";
                case ElementCode.Darkness: return "Bravator_darkness_element_vfx";
                case ElementCode.Aether: return "Bravator_aether_element_vfx";
                case ElementCode.Sacred: return "Bravator_sacred_element_vfx";
                default: return null;
            }
        }
    }
}
