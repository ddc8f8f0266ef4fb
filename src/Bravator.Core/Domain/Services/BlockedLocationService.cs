using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Services
{
    public class BlockedLocationService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _messenger;

        public BlockedLocationService(IMissionDataManager missionDataManager, MissionMessenger messenger)
        {
            _missionDataManager = missionDataManager;
            _messenger = messenger;
        }

        public HashSet<Point> BlockedLocations { get; } = new HashSet<Point>();

        public List<Point> GetPotentiallyBlockedLocations(TileModel tileModel, Rotation rotation, Point location, MissionCard missionCard)
        {
            var settled = new HashSet<Point>(_missionDataManager.Tiles.Keys) { location };
            return location.GetNeighboursHashSet()
                .Where(x => IsFree(x, settled) && !BlockedLocations.Contains(x) && IsEnclosed(x, settled))
                .ToList();
        }

        public void UpdateBlockedLocations()
        {
            var settled = new HashSet<Point>(_missionDataManager.Tiles.Keys);
            foreach (var location in _missionDataManager.AvailableLocations.ToArray())
            {
                if (IsEnclosed(location, settled) && BlockedLocations.Add(location))
                {
                    _missionDataManager.AvailableLocations.Remove(location);
                    _messenger.Send<IOnMissionLocationBlockedConsumer>(x => x.OnLocationBlocked(location));
                }
            }
        }

        private bool IsFree(Point location, HashSet<Point> settled)
        {
            return IsInsideMap(location) && !settled.Contains(location);
        }

        private bool IsEnclosed(Point location, HashSet<Point> settled)
        {
            return location.GetNeighboursHashSet().All(x => !IsInsideMap(x) || settled.Contains(x));
        }

        private bool IsInsideMap(Point location)
        {
            var map = _missionDataManager.Mission.Map;
            return System.Math.Abs(location.X) <= map.XLength && System.Math.Abs(location.Y) <= map.YLength;
        }
    }
}
