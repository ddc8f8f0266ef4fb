/*
 * Bravator mirror that shows a fog eyes sprite while the unit is fogged and recolours its sprite
 * for the unit's element. Init listens for fog changes. It loads one ColorSwapOutputPreset per
 * element from Resources, using the path in the unit data's element effects, then applies both
 * visuals. The UpdateUnitEffects override adds the colour swap after the base effects.
 */
using System.Collections.Generic;
using Assets.Shaders.ColorSwap;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseBravatorPrefabWithRegularAnimator2D : BaseUnitPrefabWithRegularAnimator2D
    {
        private IBaseBravatorUnit _unit;
        private Dictionary<ElementCode, ColorSwapOutputPreset> _colorSwapOutputPresets;
        
        [SerializeField] private SpriteRenderer _fogEyes;
        [SerializeField] private SpriteRendererColorSwapEffect _colorSwap;

        public override void Init(IUnit entity)
        {
            base.Init(entity);
            
            _unit = (IBaseBravatorUnit) entity;

            _unit.OnIsFoggedChanged += OnIsFoggedChanged;

            // Add throws on a repeated element code, so each element may appear only once in
            // ElementEffects.
            _colorSwapOutputPresets = new();
            foreach (var (elementCode, elementEffectModel) in entity.Data.ElementEffects)
            {
                _colorSwapOutputPresets.Add(
                    elementCode, 
                    Resources.Load<ColorSwapOutputPreset>(elementEffectModel.ColorSwapOutputPreset)
                );
            }

            UpdateFogEyes();
            UpdateUnitEffects();
        }

        private void OnIsFoggedChanged(bool isFogged)
        {
            UpdateFogEyes();
        }

        private void UpdateFogEyes()
        {
            // Prefabs without a fog eyes sprite skip this step.
            if (_fogEyes != null)
            {
                _fogEyes.enabled = _unit.IsFogged;
            }
        }

        public override void OnDestroy()
        {
            // Detaches the fog handler before base teardown; it is skipped when Init never ran.
            if (_unit is not null)
            {
                _unit.OnIsFoggedChanged -= OnIsFoggedChanged;
            }
            
            base.OnDestroy();
            
        }

        protected override void UpdateUnitEffects()
        {
            base.UpdateUnitEffects();
            
            TryUpdateColorSwap();
        }

        private void TryUpdateColorSwap()
        {
            // Returns early when no colour swap is assigned or when this runs before Init has
            // built the presets.
            if (_colorSwap == null || _colorSwapOutputPresets == null) return;
            
            if (UnitElementModel.Code != ElementCode.None)
            {
                // The indexer throws KeyNotFoundException when the unit's element has no preset
                // entry.
                _colorSwap.Activate(_colorSwapOutputPresets[UnitElementModel.Code]);
            }
            else
            {
                _colorSwap.Deactivate();
            }
        }
    }
}
