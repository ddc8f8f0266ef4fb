/*
 * Keeps the set of free map locations that no tile from the game's cards can fill, and takes them
 * out of the mission's available locations. UpdateBlockedLocations tests every available location
 * against the current tiles and messages consumers once for each newly blocked one.
 * GetPotentiallyBlockedLocations runs the same test as a preview, with a draft tile placed in a
 * copy of the tile map. Both rely on CanBeFilled, which tries every distinct tile model in every
 * rotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Services
{
    // A free location beside the land is blocked when no tile of the game's tile cards fits the sides around it.
    public class BlockedLocationService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _messenger;

        public BlockedLocationService(IMissionDataManager missionDataManager, MissionMessenger messenger)
        {
            _missionDataManager = missionDataManager;
            _messenger = messenger;
        }

        /// <summary>
        /// Only grows; because a location is added once, its blocked message is sent once.
        /// </summary>
        public HashSet<Point> BlockedLocations { get; } = new HashSet<Point>();

        // The free neighbours that the draft tile, at this location and rotation, would leave without a fitting tile.
        public List<Point> GetPotentiallyBlockedLocations(TileModel tileModel, Rotation rotation, Point location, MissionCard missionCard)
        {
            var draft = new Tile(location);
            draft.Settle(tileModel, rotation);
            // The copy lets the draft be tested without changing the mission's real tiles; the
            // indexer replaces any tile already at that location.
            var tiles = new Dictionary<Point, Tile>(_missionDataManager.Tiles) { [location] = draft };
            // Locations already blocked are left out, so the preview lists only new ones.
            return location.GetNeighboursHashSet()
                .Where(x => IsFree(x, tiles) && !BlockedLocations.Contains(x) && !CanBeFilled(x, tiles))
                .ToList();
        }

        public void UpdateBlockedLocations()
        {
            // ToArray iterates a snapshot because matching locations are removed from the
            // collection inside the loop.
            foreach (var location in _missionDataManager.AvailableLocations.ToArray())
            {
                // Add returns false for a location already in the set, so removal and messaging
                // happen only the first time it is found blocked.
                if (!CanBeFilled(location, _missionDataManager.Tiles) && BlockedLocations.Add(location))
                {
                    _missionDataManager.AvailableLocations.Remove(location);
                    _messenger.Send<IOnMissionLocationBlockedConsumer>(x => x.OnLocationBlocked(location));
                }
            }
        }

        private static bool CanBeFilled(Point location, IDictionary<Point, Tile> tiles)
        {
            // Cards without a tile model are skipped, and Distinct keeps one model from being
            // tried twice; the sequence is rebuilt on every call.
            var tileModels = GameDataManager.Instance.Cards.Values.Select(x => x.TileModel).Where(x => x != null).Distinct();
            return tileModels.Any(model => Enum.GetValues(typeof(Rotation)).Cast<Rotation>()
                .Any(rotation => CardPlayHelper.SidesMatch(model, rotation, location, tiles)));
        }

        private bool IsFree(Point location, IDictionary<Point, Tile> tiles)
        {
            return IsInsideMap(location) && !tiles.ContainsKey(location);
        }

        private bool IsInsideMap(Point location)
        {
            var map = _missionDataManager.Mission.Map;
            // Bounds are symmetric around the origin: with XLength 5, X from -5 to 5 counts as
            // inside.
            return System.Math.Abs(location.X) <= map.XLength && System.Math.Abs(location.Y) <= map.YLength;
        }
    }
}
