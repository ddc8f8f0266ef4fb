/*
 * Caches SpriteAnimationPreset objects by preset code, building each one through
 * AnimationPresetFactory on first use. The constructor preloads every preset needed by units
 * appearing in the mission's waves. GetAnimationData fills in any others on demand.
 */
using System.Collections.Generic;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using System.Linq;
using Utils.Animator.SpriteAnimator;
using UnityEngine;

namespace SceneMain.Caches
{
    public class SpriteAnimationPresetCache
    {
        private readonly Dictionary<string, SpriteAnimationPreset> _collections = new Dictionary<string, SpriteAnimationPreset>();

        public SpriteAnimationPresetCache(Mission mission)
        {
            // Collects the distinct unit codes across all parts of all waves. Each model is cast
            // to BaseUnitModel, so a model of any other type throws, and units without a preset
            // code are skipped.
            foreach (var bravatorCode in mission.Waves.SelectMany(x => x.Parts.SelectMany(y => y.BravatorCount.Keys)).Distinct())
            {
                var bravatorModel = GameDataManager.Instance.Orxes.GetItem(bravatorCode);
                var presetCode = ((BaseUnitModel)bravatorModel).AnimationPresetCode;

                if (presetCode == null || _collections.ContainsKey(presetCode))
                    continue;

                AddToCache(presetCode, out _);
            }
        }
        
        public SpriteAnimationPreset GetAnimationData(string presetName)
        {
            // Null or empty names are rejected before the dictionary is touched, since a null key
            // would throw there.
            if (string.IsNullOrEmpty(presetName))
            {
                Debug.LogWarning($"{presetName} - presetName is empty");
                return null;
            }
            
            if (!_collections.TryGetValue(presetName, out var result))
            {
                AddToCache(presetName, out result);
            }

            return result;
        }

        /// <summary>
        /// Both callers check that the name is absent first, so the Add below never meets an
        /// existing key.
        /// </summary>
        private void AddToCache(string presetName, out SpriteAnimationPreset result)
        {
            if (GameDataManager.Instance.AnimationPresets.TryGetItem(presetName, out AnimationPresetModel animationPresetModel))
            {
                result = AnimationPresetFactory.CreateAnimationPreset(presetName, animationPresetModel);
            }
            else
            {
                // A missing preset is logged and cached as null, so the error appears once and
                // later lookups of that name return null without retrying.
                Debug.LogError($"Unable to CreateAnimationPreset: invalid presetName={presetName}!");
                result = null;
            }

            _collections.Add(presetName, result);
        }
    }
}
