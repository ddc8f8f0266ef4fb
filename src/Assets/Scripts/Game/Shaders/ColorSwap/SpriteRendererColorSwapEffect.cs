/*
 * Applies the colour-swap shader to a SpriteRenderer, also in edit mode. Awake gives the renderer
 * the shared colour-swap material and, if an input preset is set, a property helper. OnEnable,
 * Activate and Deactivate call TryUpdateMaterialProperty, which writes the presets, sprite texture
 * and active flag into a MaterialPropertyBlock on the renderer. The shared material object itself
 * is not modified. The TryUpdate*Settings methods move preset OnChanged subscriptions to the
 * current presets, so preset edits re-run the update.
 */
using Assets.Scripts.PropertyBlock;
using UnityEngine;

namespace Assets.Shaders.ColorSwap
{
	[AddComponentMenu("Effects/SpriteColorSwap")]
	[RequireComponent(typeof(SpriteRenderer))]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class SpriteRendererColorSwapEffect : MonoBehaviour
	{
		[SerializeField]
		private ColorSwapOutputPreset _colorOutputPreset;
		[SerializeField]
		private ColorSwapInputPreset _colorInputPreset;
		[SerializeField]
		private bool _isActive;

		private SpriteRenderer _spriteRenderer;
		private ColorSwapPropertyBlock _propertyBlock;
		private ColorSwapMaterial _material;
		private ColorSwapOutputPreset _lastOutputPreset;
		private ColorSwapInputPreset _lastInputPreset;

		public void Awake()
		{
			_spriteRenderer = GetComponent<SpriteRenderer>();
			// Every renderer with this component uses the same material; per-renderer colours come
			// only from the property block.
			_material = ColorSwapMaterial.GetSharedMaterial();
			_spriteRenderer.material = _material;

			if (_colorInputPreset != null)
			{
				_propertyBlock = new ColorSwapPropertyBlock(_colorInputPreset);
			}
		}

		public void Activate(ColorSwapOutputPreset outputPreset)
		{
			_colorOutputPreset = outputPreset;
			_isActive = true;
			TryUpdateMaterialProperty();
		}

		public void Deactivate()
		{
			_isActive = false;
			TryUpdateMaterialProperty();
		}

		private void OnEnable()
		{
			TryUpdateMaterialProperty();
		}

		private void TryUpdateMaterialProperty()
		{
			// Creates the helper on first need when an input preset exists; with none, the
			// renderer keeps whatever block it already has.
			if (_propertyBlock == null)
			{
				if (_colorInputPreset != null)
				{
					_propertyBlock = new ColorSwapPropertyBlock(_colorInputPreset);
				}
				else
				{
					return;
				}
			}

			// Relies on Awake having cached the renderer and on the renderer having a sprite.
			var texture2d = _spriteRenderer.sprite.texture;
			// The returned block is the helper's single reused instance, rewritten before each
			// assignment.
			var materialPropertyBlock = _propertyBlock.GetMaterialPropertyBlock(_colorOutputPreset, texture2d, _isActive);
			_spriteRenderer.SetPropertyBlock(materialPropertyBlock);
		}

		private void TryUpdateSettings()
		{
			TryUpdateOutputSettings();
			TryUpdateInputSettings();
		}

		private void TryUpdateInputSettings()
		{
			TryUpdatePresetChangingAction(_colorInputPreset, _lastInputPreset);
			_lastInputPreset = _colorInputPreset;
			// Pushes the current input preset into the helper so the next update uses its source
			// colours.
			_propertyBlock?.UpdateInputPreset(_colorInputPreset);
		}

		private void TryUpdateOutputSettings()
		{
			TryUpdatePresetChangingAction(_colorOutputPreset, _lastOutputPreset);
			_lastOutputPreset = _colorOutputPreset;
		}

		private void TryUpdatePresetChangingAction(IColorSwapPreset currentPreset, IColorSwapPreset lastPreset)
		{
			// The same preset as before needs no rewiring.
			if (currentPreset == lastPreset)
			{
				return;
			}

			if (lastPreset != null)
			{
				lastPreset.OnChanged -= TryUpdateMaterialProperty;
			}

			if (currentPreset == null)
			{
				return;
			}

			// Removing before adding keeps at most one subscription of this handler.
			currentPreset.OnChanged -= TryUpdateMaterialProperty;
			currentPreset.OnChanged += TryUpdateMaterialProperty;
		}
	}
}
