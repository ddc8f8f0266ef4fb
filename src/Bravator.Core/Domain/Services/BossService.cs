using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Units;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.Domain.Units.BossBrutalkh;
using Bravator.Core.Domain.Units.BossFinal;
using Bravator.Core.Domain.Units.BossTrixturgh;
using Bravator.Core.Domain.Units.BossWizdomiac;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class BossService : ITickable
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly UnitWorld _world;
        private readonly WaveService _waveService;
        private readonly BaseBossUnit _boss;
        private bool _defeated;

        public BossService(string bossCode, Point spawnLocation, MissionMessenger missionMessenger, UnitWorld world, WaveService waveService)
        {
            _missionMessenger = missionMessenger;
            _world = world;
            _waveService = waveService;
            SpawnCorner = new Corner(spawnLocation.X, spawnLocation.Y);
            if (string.IsNullOrEmpty(bossCode) || GameDataManager.Instance == null)
            {
                return;
            }

            BossModel = GameDataManager.Instance.BravatorBosses.GetItem(bossCode);
            var data = GameDataManager.Instance.Orxes.GetItem(bossCode);
            var position = new Vector2(spawnLocation.X, spawnLocation.Y);
            var code = bossCode.ToLowerInvariant();
            if (code.Contains("final"))
            {
                _boss = new BossFinalUnit(data, BossModel, position);
            }
            else if (code.Contains("trixturgh"))
            {
                _boss = new BossTrixturghUnit(data, BossModel, position);
            }
            else if (code.Contains("wizdomiac"))
            {
                _boss = new BossWizdomiacUnit(data, BossModel, position);
            }
            else
            {
                _boss = new BossBrutalkhUnit(data, BossModel, position);
            }

            _world.DamageService.AddTarget(_boss);
        }

        public bool HasBoss => _boss != null;
        public IBravatorBossUnit BossUnit => _boss;
        public BravatorBossModel BossModel { get; }
        public Corner SpawnCorner { get; }

        public void Tick(float deltaTime)
        {
            if (_boss == null || _defeated)
            {
                return;
            }

            if (!_boss.IsAwake && _waveService.WavesToSpawn.Count == 0)
            {
                _boss.Awake();
                _missionMessenger?.BossAwakened();
            }

            _boss.Tick(deltaTime, _world);
            if (_boss.AliveState != Enums.AliveState.Alive)
            {
                _defeated = true;
                _world.DamageService.RemoveTarget(_boss);
                _missionMessenger?.BossDefeated();
            }
        }
    }
}
