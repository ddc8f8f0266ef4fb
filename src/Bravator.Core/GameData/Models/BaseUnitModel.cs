/*
 * Unit data inherited by BravatorModel: texts, unit type, animation preset code, attributes, 2D
 * and 3D prefab names, icon, death animation types and per-element effects.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.GameData.Models
{
    public class BaseUnitModel : IEntityWithAttributesModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public UnitType UnitType { get; set; }
        public string AnimationPresetCode { get; set; }
        public List<EntityAttributeModel> Attributes { get; set; }
        public string PrefabEntity2DName { get; set; }
        public string PrefabEntity3DName { get; set; }
        public string Icon { get; set; }
        public List<DamageElementType> DeathAnimationTypes { get; set; }
        /// <summary>
        /// This is the only collection here with an initializer, so it stays non-null unless loaded
        /// data sets it to null.
        /// </summary>
        public Dictionary<ElementCode, ElementEffectModel> ElementEffects { get; set; } = new Dictionary<ElementCode, ElementEffectModel>();
    }
}
