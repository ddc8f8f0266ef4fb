/*
 * Builds the mission's boss unit from its model and drives it each tick, keeping it registered as
 * a damage target only while it can be hit. The unit class is picked from substrings of the boss
 * code. Regular bosses add and remove themselves as targets through their hide and unhide events,
 * while other bosses become targets when awakened. Once the boss leaves the Alive state, Tick
 * stops and the defeat message is sent a single time.
 */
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
        private readonly TargetObserver _targetObserver;
        private readonly BaseBossUnit _boss;
        private bool _defeated;

        public BossService(BravatorBossModel bossModel, Point spawnLocation, MissionMessenger missionMessenger, UnitWorld world,
            TargetObserver targetObserver, PlayerDeckService playerDeckService)
        {
            _missionMessenger = missionMessenger;
            _world = world;
            _targetObserver = targetObserver;
            BossModel = bossModel;
            // SpawnCorner is set even when no boss unit gets built.
            SpawnCorner = new Corner(spawnLocation.X, spawnLocation.Y);
            // With no model, or a code missing from Orxes, _boss stays null and every other member
            // does nothing.
            if (bossModel == null || !GameDataManager.Instance.Orxes.TryGetItem(bossModel.Code, out var data))
            {
                return;
            }

            var position = new Vector2(spawnLocation.X, spawnLocation.Y);
            // Lowercasing makes matching ignore case. The checks run in order, so a code
            // containing both "final" and "trixturgh" gives the final boss, and any unmatched code
            // falls back to Brutalkh.
            var code = bossModel.Code.ToLowerInvariant();
            if (code.Contains("final"))
            {
                _boss = new BossFinalUnit(data, bossModel, position, playerDeckService, missionMessenger);
            }
            else if (code.Contains("trixturgh"))
            {
                _boss = new BossTrixturghUnit(data, bossModel, position, playerDeckService);
            }
            else if (code.Contains("wizdomiac"))
            {
                _boss = new BossWizdomiacUnit(data, bossModel, position);
            }
            else
            {
                _boss = new BossBrutalkhUnit(data, bossModel, position);
            }

            if (_boss is RegularBossUnit regularBoss)
            {
                // On hiding, the reserved corner goes to the messenger before the boss stops being
                // a target.
                regularBoss.OnHided += () =>
                {
                    _missionMessenger?.BossCornerReserve(regularBoss.ReservedCorner);
                    RemoveTarget();
                };
                regularBoss.OnUnHided += AddTarget;
            }
        }

        public bool HasBoss => _boss != null;
        public IBravatorBossUnit BossUnit => _boss;
        public BravatorBossModel BossModel { get; }
        public Corner SpawnCorner { get; }

        public bool IsBossCode(string unitCode) => _boss != null && _boss.Data.Code == unitCode;

        public void AwakeBoss()
        {
            if (_boss == null || _boss.IsAwake)
            {
                return;
            }

            _boss.Awake();
            // Regular bosses become targets through their unhide event instead.
            if (!(_boss is RegularBossUnit))
            {
                AddTarget();
            }

            _missionMessenger?.BossAwakened();
        }

        public void Tick(float deltaTime)
        {
            if (_boss == null || _defeated)
            {
                return;
            }

            _boss.Tick(deltaTime, _world);
            // Setting _defeated makes the target removal and the BossDefeated message happen once
            // and stops later ticks.
            if (_boss.AliveState != Enums.AliveState.Alive)
            {
                _defeated = true;
                RemoveTarget();
                _missionMessenger?.BossDefeated();
            }
        }

        private void AddTarget()
        {
            _world.DamageService.AddTarget(_boss);
            _targetObserver?.AddTarget(_boss);
        }

        private void RemoveTarget()
        {
            _world.DamageService.RemoveTarget(_boss);
            _targetObserver?.RemoveTarget(_boss);
        }
    }
}
