/*
 * Named animation preset, indexed by Code in GameDataManager.AnimationPresets.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class AnimationPresetModel
    {
        public string Code { get; set; }
        public AnimationSet AnimationSet { get; set; }
        public string Texture { get; set; }
        public bool HaveElementalDeaths { get; set; }
        /// <summary>
        /// Keyed by string name; each value is an AnimationDataModel with frames and fps.
        /// </summary>
        public Dictionary<string, AnimationDataModel> Animations { get; set; }
    }
}
