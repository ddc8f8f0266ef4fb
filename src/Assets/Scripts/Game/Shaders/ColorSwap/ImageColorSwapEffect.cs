/*
 * Applies the colour-swap shader to a UI Image, also in edit mode. Awake caches the Image, assigns
 * it a new ColorSwapMaterial and, if an input preset is set, builds the property helper. OnEnable,
 * Activate and Deactivate call TryUpdateMaterialProperty, which builds a fresh material from the
 * presets, the sprite's texture and the active flag and assigns it to the Image. The
 * TryUpdate*Settings methods move preset OnChanged subscriptions from the previous preset to the
 * current one, so edits to a preset re-run the update.
 */
using Assets.Scripts.PropertyBlock;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Shaders.ColorSwap
{
	[AddComponentMenu("Effects/ImageColorSwap")]
	[RequireComponent(typeof(Image))]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class ImageColorSwapEffect : MonoBehaviour
	{
		[SerializeField]
		private ColorSwapOutputPreset _colorOutputPreset;
		[SerializeField]
		private ColorSwapInputPreset _colorInputPreset;
		[SerializeField]
		private bool _isActive;

		private Image _image;
		private ColorSwapPropertyBlock _propertyBlock;
		private ColorSwapMaterial _material;
		private ColorSwapOutputPreset _lastOutputPreset;
		private ColorSwapInputPreset _lastInputPreset;

		public void Awake()
		{
            _image = GetComponent<Image>();
			_material = new ColorSwapMaterial();
			_image.material = _material;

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
			// Guards calls that arrive before Awake has cached the Image.
			if (_image == null)
			{
				return;
			}

			// The helper is created on first need in case an input preset was assigned after
			// Awake; without any input preset the Image is left unchanged.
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

			// The Image must have a sprite here, since its texture is handed to the new material.
			var texture2d = _image.sprite.texture;
			// Unlike the SpriteRenderer variant, the Image gets a whole new material object on
			// every update.
			_material = _propertyBlock.GetUpdateMaterial(_colorOutputPreset, texture2d, _isActive);
			_image.material = _material;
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

			// Removing before adding keeps at most one subscription of this handler, even if it
			// was already attached.
			currentPreset.OnChanged -= TryUpdateMaterialProperty;
			currentPreset.OnChanged += TryUpdateMaterialProperty;
		}
	}
}
