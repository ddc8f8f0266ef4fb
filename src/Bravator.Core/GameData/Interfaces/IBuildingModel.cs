/*
 * Contract met by building-like models: display texts, area-effect, obstacle and anti-decoration
 * codes, perk, plugin and spell lists, sides, and attributes from IEntityWithAttributesModel.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.GameData.Interfaces
{
    public interface IBuildingModel : IEntityWithAttributesModel
    {
        BuildingType Type { get; }
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string Description { get; }
        bool IsHoliday { get; }
        bool HasBoreal { get; }
        string DeathAnimationWithEventName { get; }
        string RestoreSpriteAnimationName { get; }
        string AreaEffectPerkCode { get; }
        string AreaEffectBuffCode { get; }
        string AntiDecorationFieldCode { get; }
        int AntiDecorationFieldRotationIndex { get; }
        string ObstacleCode { get; }
        List<string> Perks { get; }
        List<string> Plugins { get; }
        Direction[] Sides { get; }
        string[] Spells { get; }

        /// <summary>
        /// BuildingModel's implementation never returns null; it falls back to the first prefab or
        /// to a newly built one.
        /// </summary>
        BuildingPrefabModel GetBuildingPrefabModel(string buildingPrefabCode);
    }
}
