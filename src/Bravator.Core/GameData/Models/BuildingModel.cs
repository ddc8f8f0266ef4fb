/*
 * Building model with a string code, loaded from data and stored in GameDataManager.Buildings. Its
 * one method picks a prefab description from BuildingPrefabs by code, with two fallbacks.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.GameData.Models
{
    public class BuildingModel : IBuildingModel<string>
    {
        public string Code { get; set; }
        public BuildingType Type { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Description { get; set; }
        public bool IsHoliday { get; set; }
        public bool HasBoreal { get; set; }
        public string DeathAnimationWithEventName { get; set; }
        public string RestoreSpriteAnimationName { get; set; }
        public string AreaEffectPerkCode { get; set; }
        public string AreaEffectBuffCode { get; set; }
        public string AntiDecorationFieldCode { get; set; }
        public int AntiDecorationFieldRotationIndex { get; set; }
        public string ObstacleCode { get; set; }
        public List<string> Perks { get; set; }
        public List<string> Plugins { get; set; }
        public Direction[] Sides { get; set; }
        public string[] Spells { get; set; }
        public List<EntityAttributeModel> Attributes { get; set; }
        public List<BuildingPrefabModel> BuildingPrefabs { get; set; }

        /// <summary>
        /// Never returns null. It returns the prefab whose Code matches, else the first prefab,
        /// else a new prefab with the requested code and this building's ObstacleCode. For example,
        /// with prefabs A and B, asking for C returns A; with a null or empty list, it returns a
        /// new prefab coded C. That new prefab is not stored, so each such call builds a fresh
        /// object.
        /// </summary>
        public BuildingPrefabModel GetBuildingPrefabModel(string buildingPrefabCode)
        {
            var prefab = BuildingPrefabs?.FirstOrDefault(x => x.Code == buildingPrefabCode)
                         ?? BuildingPrefabs?.FirstOrDefault();
            return prefab ?? new BuildingPrefabModel { Code = buildingPrefabCode, ObstacleCode = ObstacleCode };
        }
    }
}
