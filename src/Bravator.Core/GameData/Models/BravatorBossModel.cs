/*
 * Boss data indexed by Code in GameDataManager.BravatorBosses: title, boss type, images, string
 * settings, and prefab names for the spawn place, cast alert and blocked preparation locations.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class BravatorBossModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string CampaignResultImage { get; set; }
        public BossType Type { get; set; }
        public Dictionary<string, string> Settings { get; set; }
        public string ActNodeInfoIcon { get; set; }
        public string SpawnPlacePrefabName { get; set; }
        public string CastAlertLocationPrefabName { get; set; }
        public string PreparingBlockedLocationPrefabName { get; set; }
    }
}
