/*
 * Pushes a ColorSwapInputPreset's source colors, fuzziness and range, plus an optional output
 * preset's target colors, into the color swap shader properties. The input preset is held between
 * calls and can be swapped with UpdateInputPreset, while the output preset, texture and active
 * flag come with each call. GetMaterialPropertyBlock writes into one reused property block, and
 * GetUpdateMaterial writes the same values into a fresh material.
 */
using Bravator.Core.Configuration;
using static Shaders.ShaderConstants;
using UnityEngine;

namespace Assets.Shaders.ColorSwap
{
    /// <summary>
    /// Wrapper for setting the color swap shader properties on a material property block or a new material.
    /// </summary>
    public class ColorSwapPropertyBlock
    {
        /// <summary>
        /// Read on every call of both getters, so a replaced preset takes effect on the next call.
        /// </summary>
        private ColorSwapInputPreset _colorInputPreset = default;
        /// <summary>
        /// Created on first use and then reused, so every caller of GetMaterialPropertyBlock gets
        /// this same object back.
        /// </summary>
        private MaterialPropertyBlock _materialProperties = null;

        public ColorSwapPropertyBlock(ColorSwapInputPreset inputPreset)
        {
            _colorInputPreset = inputPreset;
        }

        /// <summary>
        /// Replaces the color input preset.
        /// </summary>
        public void UpdateInputPreset(ColorSwapInputPreset inputPreset)
        {
            _colorInputPreset = inputPreset;
        }

        /// <summary>
        /// Each call overwrites the values in the shared block, so a block still held by an earlier
        /// caller changes as well.
        /// </summary>
        public MaterialPropertyBlock GetMaterialPropertyBlock(ColorSwapOutputPreset outputPreset, Texture texture, bool isActive)
        {
            if (_materialProperties == null)
            {
                _materialProperties = new MaterialPropertyBlock();
            }
            
            // The shader reads the active flag as an int: true becomes 1 and false becomes 0.
            _materialProperties.SetInt(ColorSwapShaderProperty.IsActiveId, isActive ? 1 : 0);
            _materialProperties.SetTexture("_MainTex", texture);
            
            _materialProperties.SetFloat(ColorSwapShaderProperty.FuzzinessId, _colorInputPreset.ColorSwapFuzziness);
            _materialProperties.SetFloat(ColorSwapShaderProperty.RangeId, _colorInputPreset.ColorRange);
            _materialProperties.SetColor(ColorSwapShaderProperty.LightColorSource1Id, _colorInputPreset.LightColorSource1);
            _materialProperties.SetColor(ColorSwapShaderProperty.LightColorSource2Id, _colorInputPreset.LightColorSource2);
            _materialProperties.SetColor(ColorSwapShaderProperty.PrimaryColorSource1Id, _colorInputPreset.PrimaryColorSource1);
            _materialProperties.SetColor(ColorSwapShaderProperty.PrimaryColorSource2Id, _colorInputPreset.PrimaryColorSource2);
            _materialProperties.SetColor(ColorSwapShaderProperty.ShadowColorSource1Id, _colorInputPreset.ShadowColorSource1);
            _materialProperties.SetColor(ColorSwapShaderProperty.ShadowColorSource2Id, _colorInputPreset.ShadowColorSource2);
            
            // With no output preset the target colors are left untouched, so they keep what an
            // earlier call wrote, or stay unset on the first call.
            if (outputPreset != null)
            {
                _materialProperties.SetColor(ColorSwapShaderProperty.LightColorId, outputPreset.LightColor);
                _materialProperties.SetColor(ColorSwapShaderProperty.PrimaryColorId, outputPreset.PrimaryColor);
                _materialProperties.SetColor(ColorSwapShaderProperty.ShadowColorId, outputPreset.ShadowColor);
            }

            return _materialProperties;
        }
        
        /// <summary>
        /// Builds a new ColorSwapMaterial on every call with the same values as the property block,
        /// so each result is a separate material owned by the caller.
        /// </summary>
        public ColorSwapMaterial GetUpdateMaterial(ColorSwapOutputPreset outputPreset, Texture texture, bool isActive)
        {
            ColorSwapMaterial colorSwapMaterial = new ColorSwapMaterial();
            
            colorSwapMaterial.SetInt(ColorSwapShaderProperty.IsActiveId, isActive ? 1 : 0);
            colorSwapMaterial.SetTexture("_MainTex", texture);
            
            colorSwapMaterial.SetFloat(ColorSwapShaderProperty.FuzzinessId, _colorInputPreset.ColorSwapFuzziness);
            colorSwapMaterial.SetFloat(ColorSwapShaderProperty.RangeId, _colorInputPreset.ColorRange);
            colorSwapMaterial.SetColor(ColorSwapShaderProperty.LightColorSource1Id, _colorInputPreset.LightColorSource1);
            colorSwapMaterial.SetColor(ColorSwapShaderProperty.LightColorSource2Id, _colorInputPreset.LightColorSource2);
            colorSwapMaterial.SetColor(ColorSwapShaderProperty.PrimaryColorSource1Id, _colorInputPreset.PrimaryColorSource1);
            colorSwapMaterial.SetColor(ColorSwapShaderProperty.PrimaryColorSource2Id, _colorInputPreset.PrimaryColorSource2);
            colorSwapMaterial.SetColor(ColorSwapShaderProperty.ShadowColorSource1Id, _colorInputPreset.ShadowColorSource1);
            colorSwapMaterial.SetColor(ColorSwapShaderProperty.ShadowColorSource2Id, _colorInputPreset.ShadowColorSource2);
            
            // Without an output preset the new material keeps the shader's default target colors.
            if (outputPreset != null)
            {
                colorSwapMaterial.SetColor(ColorSwapShaderProperty.LightColorId, outputPreset.LightColor);
                colorSwapMaterial.SetColor(ColorSwapShaderProperty.PrimaryColorId, outputPreset.PrimaryColor);
                colorSwapMaterial.SetColor(ColorSwapShaderProperty.ShadowColorId, outputPreset.ShadowColor);
            }

            return colorSwapMaterial;
        }
    }
}
