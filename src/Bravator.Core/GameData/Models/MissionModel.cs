/*
 * YAML-serialized mission definition that holds difficulty, biome, map and start location codes,
 * commander and boss codes, waves, weather, and spawn points for vaults, villages and three kinds
 * of wonder. Treasures, MonstersLairs and Relics share the WonderSpawnPoint type.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using YamlDotNet.Serialization;

namespace Bravator.Core.GameData.Models
{
    public class MissionModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public MissionComplexity Complexity { get; set; }
        public BiomeCode Biome { get; set; }
        public string MapCode { get; set; }
        public string StartLocationCode { get; set; }
        public string BravatorCommanderCode { get; set; }
        public string BossCode { get; set; }
        public int CorruptionIncrement { get; set; }
        public List<WaveModel> Waves { get; set; }
        public WeatherType WeatherType { get; set; }
        /// <summary>
        /// Defaults to Normal when the data omits it, unlike WeatherType, which keeps the enum's
        /// default value.
        /// </summary>
        public WeatherIntensity WeatherIntensity { get; set; } = WeatherIntensity.Normal;
        public Dictionary<string, string> WeatherSettings { get; set; }
        public List<Bravator.Core.Domain.VaultSpawnPoint> Vaults { get; set; }
        public List<Bravator.Core.Domain.VillageSpawnPoint> Villages { get; set; }
        public List<Bravator.Core.Domain.WonderSpawnPoint> Treasures { get; set; }
        public List<Bravator.Core.Domain.WonderSpawnPoint> MonstersLairs { get; set; }
        public List<Bravator.Core.Domain.WonderSpawnPoint> Relics { get; set; }

        /// <summary>
        /// Excluded from YAML, so it stays null after deserialization until code assigns a
        /// MapModel; only MapCode comes from the data.
        /// </summary>
        [YamlIgnore]
        public MapModel Map { get; set; }
    }
}
