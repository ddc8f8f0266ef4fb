/*
 * Turns a colour-swap input preset (source colours, fuzziness, range) plus an optional output
 * preset (target colours) into parameters for the colour-swap shader. The input preset is held by
 * the object and can be replaced with UpdateInputPreset. Each request writes it out in one of two
 * forms. GetMaterialPropertyBlock fills a single reused MaterialPropertyBlock for renderers, while
 * GetUpdateMaterial builds a new ColorSwapMaterial for the given texture. Both write the same
 * active flag, input values and, when present, output colours.
 */
using Assets.Shaders.ColorSwap;
using Shaders;
using static Shaders.ShaderConstants;
using UnityEngine;

namespace Assets.Scripts.PropertyBlock
{
	public class ColorSwapPropertyBlock
	{
		/// <summary>
		/// Source colours and tolerance written into every block or material; it comes from the
		/// constructor and is replaced by UpdateInputPreset.
		/// </summary>
		private ColorSwapInputPreset _colorColorInputPreset;
		/// <summary>
		/// Created lazily on first call and then reused, so every caller gets back the same
		/// instance and a later call overwrites the values of an earlier one.
		/// </summary>
		private MaterialPropertyBlock _materialProperties;

		public ColorSwapPropertyBlock(ColorSwapInputPreset colorInputPreset)
		{
			_colorColorInputPreset = colorInputPreset;
		}

		public void UpdateInputPreset(ColorSwapInputPreset colorInputPreset)
		{
			_colorColorInputPreset = colorInputPreset;
		}

		public MaterialPropertyBlock GetMaterialPropertyBlock(ColorSwapOutputPreset outputPreset, Texture texture, bool isActive)
		{
			if (_materialProperties == null)
			{
				_materialProperties = new MaterialPropertyBlock();
			}

			// The active flag is stored as an int, 1 for on and 0 for off.
			_materialProperties.SetInt(ColorSwapShaderProperty.IsActiveId, isActive ? 1 : 0);
			// The texture is bound by the "_MainTex" property name rather than a cached id.
			_materialProperties.SetTexture("_MainTex", texture);
			_materialProperties.SetFloat(ColorSwapShaderProperty.FuzzinessId, _colorColorInputPreset.ColorSwapFuzziness);
			_materialProperties.SetFloat(ColorSwapShaderProperty.RangeId, _colorColorInputPreset.ColorRange);
			_materialProperties.SetColor(ColorSwapShaderProperty.LightColorSource1Id, _colorColorInputPreset.LightColorSource1);
			_materialProperties.SetColor(ColorSwapShaderProperty.LightColorSource2Id, _colorColorInputPreset.LightColorSource2);
			_materialProperties.SetColor(ColorSwapShaderProperty.PrimaryColorSource1Id, _colorColorInputPreset.PrimaryColorSource1);
			_materialProperties.SetColor(ColorSwapShaderProperty.PrimaryColorSource2Id, _colorColorInputPreset.PrimaryColorSource2);
			_materialProperties.SetColor(ColorSwapShaderProperty.ShadowColorSource1Id, _colorColorInputPreset.ShadowColorSource1);
			_materialProperties.SetColor(ColorSwapShaderProperty.ShadowColorSource2Id, _colorColorInputPreset.ShadowColorSource2);

			// With a null output preset the target colours are not written: a fresh block has
			// none, and the reused block keeps those from the last call that had a preset.
			if (outputPreset != null)
			{
				_materialProperties.SetColor(ColorSwapShaderProperty.LightColorId, outputPreset.LightColor);
				_materialProperties.SetColor(ColorSwapShaderProperty.PrimaryColorId, outputPreset.PrimaryColor);
				_materialProperties.SetColor(ColorSwapShaderProperty.ShadowColorId, outputPreset.ShadowColor);
			}

			return _materialProperties;
		}

		/// <summary>
		/// Unlike GetMaterialPropertyBlock, each call builds a new material, so results are never
		/// shared between calls; the texture goes to the constructor instead of a property.
		/// </summary>
		public ColorSwapMaterial GetUpdateMaterial(ColorSwapOutputPreset outputPreset, Texture2D texture, bool isActive)
		{
			var colorSwapMaterial = new ColorSwapMaterial(texture);

			colorSwapMaterial.SetInt(ColorSwapShaderProperty.IsActiveId, isActive ? 1 : 0);
			colorSwapMaterial.SetFloat(ColorSwapShaderProperty.FuzzinessId, _colorColorInputPreset.ColorSwapFuzziness);
			colorSwapMaterial.SetFloat(ColorSwapShaderProperty.RangeId, _colorColorInputPreset.ColorRange);
			colorSwapMaterial.SetColor(ColorSwapShaderProperty.LightColorSource1Id, _colorColorInputPreset.LightColorSource1);
			colorSwapMaterial.SetColor(ColorSwapShaderProperty.LightColorSource2Id, _colorColorInputPreset.LightColorSource2);
			colorSwapMaterial.SetColor(ColorSwapShaderProperty.PrimaryColorSource1Id, _colorColorInputPreset.PrimaryColorSource1);
			colorSwapMaterial.SetColor(ColorSwapShaderProperty.PrimaryColorSource2Id, _colorColorInputPreset.PrimaryColorSource2);
			colorSwapMaterial.SetColor(ColorSwapShaderProperty.ShadowColorSource1Id, _colorColorInputPreset.ShadowColorSource1);
			colorSwapMaterial.SetColor(ColorSwapShaderProperty.ShadowColorSource2Id, _colorColorInputPreset.ShadowColorSource2);

			// With a null output preset the new material keeps whatever target colours it starts
			// with.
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
