/*
 * Owns the mission's warrior units, spawning them around camps and ticking them each frame. When
 * the messenger reports a camp that has unit data, the camp's full unit count is spawned at its
 * location. Each unit is registered as a damage target and announced. Tick updates all units, then
 * removes the dead ones, unregisters them, frees locations where no remaining unit stands, and
 * reports a camp removed when its last unit dies. Boreal units and camps are kept in separate
 * dictionaries keyed by point.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class WarriorService : ITickable
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly UnitWorld _world;
        private readonly List<BaseUnit> _units = new List<BaseUnit>();
        /// <summary>
        /// Holds the points where warriors were spawned. CampExists reads this set, and Tick
        /// removes a point once no remaining unit has that location.
        /// </summary>
        private readonly HashSet<Point> _campLocations = new HashSet<Point>();

        public WarriorService(MissionMessenger missionMessenger, UnitWorld world)
        {
            _missionMessenger = missionMessenger;
            _world = world;
            // Without a messenger, camps are not spawned automatically and nothing is announced.
            if (missionMessenger != null)
            {
                missionMessenger.OnCampAdded += (sender, args) =>
                {
                    if (args.Camp is Camp camp && camp.Model.UnitData != null)
                    {
                        SpawnWarriors(camp.Model.UnitData, camp.MaxUnitsCount, camp.Location, camp);
                    }
                };
            }
        }

        public Dictionary<Point, IBorealUnit> BorealUnits { get; } = new Dictionary<Point, IBorealUnit>();

        public Dictionary<Point, BorealCamp> BorealCamps { get; } = new Dictionary<Point, BorealCamp>();

        public IReadOnlyList<BaseUnit> Units => _units;

        public bool CampExists(Point location) => _campLocations.Contains(location);

        public bool TryGetBorealUnitByLocation(Point location, out IBorealUnit borealUnit)
        {
            return BorealUnits.TryGetValue(location, out borealUnit);
        }

        public List<Warrior> SpawnWarriors(BaseUnitModel model, int count, Point location, Camp camp)
        {
            _campLocations.Add(location);
            var result = new List<Warrior>();
            for (var i = 0; i < count; i++)
            {
                // Several warriors are spread evenly on a circle of radius 0.25 around the point.
                // With count 4 the angles are 0, 90, 180 and 270 degrees, which gives the offsets
                // (0.25,0), (0,0.25), (-0.25,0) and (0,-0.25). A single warrior stands on the
                // point itself.
                var offset = count > 1 ? new Vector2(Mathf.Cos(i * 2f * Mathf.PI / count), Mathf.Sin(i * 2f * Mathf.PI / count)) * 0.25f : Vector2.zero;
                var warrior = new Warrior(model, new Vector2(location.X, location.Y) + offset, camp);
                camp?.AddUnit(warrior);
                Add(warrior);
                result.Add(warrior);
            }

            return result;
        }

        public void Add(BaseUnit unit)
        {
            _units.Add(unit);
            // Registering the unit as a damage target lets it be attacked. Tick unregisters it
            // when it dies.
            _world.DamageService.AddTarget(unit);
            _missionMessenger?.UnitSpawned(unit);
        }

        public void Tick(float deltaTime)
        {
            // Ticking a copy keeps the loop valid if a unit's tick adds to or removes from the
            // list.
            foreach (var unit in _units.ToArray())
            {
                unit.Tick(deltaTime, _world);
            }

            // Dead units are collected into an array first, so removing them does not change the
            // sequence being enumerated.
            foreach (var dead in _units.Where(x => x.AliveState != Enums.AliveState.Alive).ToArray())
            {
                _units.Remove(dead);
                _world.DamageService.RemoveTarget(dead);
                if (!_units.Any(x => x.Location.Equals(dead.Location)))
                {
                    _campLocations.Remove(dead.Location);
                }

                // A camp leaves the map with its last warrior.
                if (dead.Squad is Camp camp && !_units.Any(x => x.Squad == camp))
                {
                    _missionMessenger?.CampRemoved(camp);
                }

                // The unit is disposed last, after it has left the unit list and the damage
                // targets.
                dead.Dispose();
            }
        }
    }
}
