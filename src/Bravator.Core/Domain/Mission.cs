/*
 * Builds a mission's runtime view from its MissionModel and game data in one constructor. It looks
 * up the biome and boss by code, supplies defaults for missing lists and derives values once from
 * the waves. CorruptionIncrement is a settable copy, so changing it leaves
 * Model.CorruptionIncrement untouched.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class Mission
    {
        public Mission(MissionModel model, IGameDataManager gameDataManager)
        {
            Model = model;
            CorruptionIncrement = model.CorruptionIncrement;
            Map = model.Map;
            // An unknown biome code still yields a sub-biome, built from a BiomeModel that carries
            // only that code.
            SubBiome = new MissionSubBiome(gameDataManager.Biomes.TryGetItem(model.Biome, out var biome) ? biome : new BiomeModel { Code = model.Biome });
            Weather = new Weather(model);
            Waves = model.Waves ?? new List<WaveModel>();
            if (!string.IsNullOrEmpty(model.BossCode) && gameDataManager.BravatorBosses.TryGetItem(model.BossCode, out var boss))
            {
                BossModel = boss;
            }
            // Takes the last matching part across all waves in order: if parts in wave 1 and wave
            // 3 both list the boss code, the wave 3 part wins. Null Parts lists and null
            // BravatorCount maps are skipped. The match uses model.BossCode even when BossModel
            // was not found.
            var bossPart = Waves.SelectMany(x => x.Parts ?? new List<WavePartModel>())
                .LastOrDefault(x => model.BossCode != null && x.BravatorCount != null && x.BravatorCount.ContainsKey(model.BossCode));
            // Without a matching part, the spawn point defaults to x 0 and the map's YLength, or
            // to (0, 0) when there is no map.
            BossSpawnLocation = bossPart?.SpawnLocation ?? new Point(0, Map?.YLength ?? 0);
            WaveSettings = new MissionWaveSettings(Waves);
            VaultSpawnPoints = model.Vaults ?? new List<VaultSpawnPoint>();
            Decorations = new List<MissionDecoration>();
            if (SubBiome.DecorationNames is { Length: > 0 })
            {
                // The setting is scaled by 100 and truncated to an int: 0.257 gives 25.
                Decorations.Add(new MissionDecoration(SubBiome.DecorationNames, (int)(gameDataManager.Settings.BasicEmptyTilePercent * 100), true));
            }
        }

        public MissionModel Model { get; }
        public string Code => Model.Code;
        public string MapCode => Model.MapCode;
        public MapModel Map { get; }
        public MissionSubBiome SubBiome { get; }
        public Weather Weather { get; }
        public List<WaveModel> Waves { get; }
        public string StartLocationCode => Model.StartLocationCode;
        public string BravatorCommanderCode => Model.BravatorCommanderCode;
        public int CorruptionIncrement { get; set; }
        public BravatorBossModel BossModel { get; }
        public Point BossSpawnLocation { get; }
        public List<MissionDecoration> Decorations { get; }
        public MissionWaveSettings WaveSettings { get; }
        public List<VaultSpawnPoint> VaultSpawnPoints { get; }
        public bool HasBoss => BossModel != null;
    }
}
