/*
 * Spawns, ticks and cleans up enemy bravator units, keeping each one in the world's damage targets
 * and the mission's bravator map while it lives. SpawnWavePart turns a wave part's code counts
 * into units in a shared squad, wakes the boss instead when a code belongs to it, and opens a
 * portal only when ordinary units appeared. Tick advances every unit and then removes and disposes
 * of those no longer alive.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Squads;
using Bravator.Core.Domain.Units;
using Bravator.Core.Domain.Units.DefaultBravator;
using Bravator.Core.Domain.Units.DemolisherBravatorBehaviour;
using Bravator.Core.Domain.Units.GigaBravator;
using Bravator.Core.Domain.Units.MedevacBravatorBehaviour;
using Bravator.Core.Domain.Units.TrojanBravatorBehaviour;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class BravatorService : ITickable
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly UnitWorld _world;
        private readonly IMissionDataManager _missionDataManager;
        private readonly BossService _bossService;
        private readonly List<BaseBravatorUnit> _bravators = new List<BaseBravatorUnit>();

        public BravatorService(MissionMessenger missionMessenger, UnitWorld world, IMissionDataManager missionDataManager, BossService bossService)
        {
            _missionMessenger = missionMessenger;
            _world = world;
            _missionDataManager = missionDataManager;
            _bossService = bossService;
        }

        public IReadOnlyList<BaseBravatorUnit> Bravators => _bravators;

        public List<IUnit> SpawnWavePart(WavePart wavePart)
        {
            // All units of one wave part share this squad.
            var squad = new Squad();
            var units = new List<IUnit>();
            var awakenedBosses = new List<IUnit>();
            foreach (var pair in wavePart.BravatorCount)
            {
                // A boss code wakes the existing boss instead of spawning, and the boss is
                // appended after the portal step, so it is not in the spawned-group message.
                if (_bossService != null && _bossService.IsBossCode(pair.Key))
                {
                    _bossService.AwakeBoss();
                    awakenedBosses.Add(_bossService.BossUnit);
                    continue;
                }

                var model = GameDataManager.Instance.Orxes.GetItem(pair.Key);
                // The count is scaled by the wave multiplier, rounded and raised to at least one:
                // 2 with multiplier 0.2 gives 0.4, which rounds to 0 and becomes 1.
                var count = Mathf.Max(1, Mathf.RoundToInt(pair.Value * wavePart.Wave.WaveMultiplier));
                units.AddRange(Spawn(model, count, wavePart.Location, squad));
            }

            if (units.Count > 0)
            {
                var portal = OpenPortal(wavePart.Location);
                _missionMessenger?.BravatorGroupSpawned(new BravatorGroupSpawnedEventArgs(units, wavePart.Location));
                portal.Activate();
            }

            units.AddRange(awakenedBosses);
            return units;
        }

        public void SpawnOnCurse(BaseUnitModel model, int count, Point location)
        {
            // Curse spawns get a squad of their own and open a portal unconditionally.
            var units = Spawn(model, count, location, new Squad());
            var portal = OpenPortal(location);
            _missionMessenger?.BravatorGroupSpawned(new BravatorGroupSpawnedEventArgs(units, location));
            portal.Activate();
        }

        private BravatorPortal OpenPortal(Point location)
        {
            var portal = new BravatorPortal(location);
            _missionMessenger?.Invoke(new BravatorPortalSpawnedEventArgs(portal));
            return portal;
        }

        public void KillAllBravator()
        {
            // Units are only killed here; removal from the list and the target set happens in the
            // next Tick.
            foreach (var bravator in _bravators.ToArray())
            {
                bravator.Kill();
            }
        }

        public void Tick(float deltaTime)
        {
            // Every unit ticks over a copy of the list first, and dead units are collected in a
            // second pass, so removal never interrupts this frame's ticks.
            foreach (var bravator in _bravators.ToArray())
            {
                bravator.Tick(deltaTime, _world);
            }

            // Units that died this tick or were killed earlier leave every registry and are
            // disposed of in one pass.
            foreach (var dead in _bravators.Where(x => x.AliveState != Enums.AliveState.Alive).ToArray())
            {
                _bravators.Remove(dead);
                _world.DamageService.RemoveTarget(dead);
                _missionDataManager?.Bravator.Remove(dead.Id);
                dead.Dispose();
            }
        }

        public static BaseBravatorUnit Create(BaseUnitModel model, Vector2 position, Squad squad)
        {
            // Unit type picks the behaviour class; both final types share GigaBravatorUnit, and
            // unlisted types get the default unit.
            switch (model.UnitType)
            {
                case UnitType.ArcherBravator:
                    return new ArcherBravatorUnit(model, position, squad);
                case UnitType.TrojanBravator:
                    return new TrojanBravatorUnit(model, position, squad);
                case UnitType.DemolisherBravator:
                    return new DemolisherBravatorUnit(model, position, squad);
                case UnitType.MedevacBravator:
                    return new MedevacBravatorUnit(model, position, squad);
                case UnitType.BravatorFinal:
                case UnitType.BravatorTreeFinalPhase2:
                    return new GigaBravatorUnit(model, position, squad);
                default:
                    return new DefaultBravatorUnit(model, position, squad);
            }
        }

        private List<IUnit> Spawn(BaseUnitModel model, int count, Point location, Squad squad)
        {
            var units = new List<IUnit>();
            for (var i = 0; i < count; i++)
            {
                // Several units are spaced evenly on a circle of radius 0.25 around the location;
                // a count of 4 puts them at 0, 90, 180 and 270 degrees, and a single unit sits on
                // the point itself.
                var offset = count > 1 ? new Vector2(Mathf.Cos(i * 2f * Mathf.PI / count), Mathf.Sin(i * 2f * Mathf.PI / count)) * 0.25f : Vector2.zero;
                var unit = Create(model, new Vector2(location.X, location.Y) + offset, squad);
                squad.Add(unit);
                _bravators.Add(unit);
                _world.DamageService.AddTarget(unit);
                // The mission data manager is optional; without it, units are tracked only here
                // and in the damage service.
                if (_missionDataManager != null)
                {
                    _missionDataManager.Bravator[unit.Id] = unit;
                }

                units.Add(unit);
            }

            return units;
        }
    }
}
