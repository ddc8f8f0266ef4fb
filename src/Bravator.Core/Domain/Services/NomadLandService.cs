/*
 * Groups tiles with nomad-land sides into connected nomad lands as tiles are added, merging any
 * lands that a new tile joins. It records a holiday building for the land it is placed in. Tile
 * additions arrive through its messenger consumer registration and building additions through an
 * event.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public class NomadLandService : INomadLandService, IConsumer<TileAddedEventArgs, MissionEvent>
    {
        private static readonly Direction[] SideDirections = { Direction.Top, Direction.Right, Direction.Bottom, Direction.Left };

        private readonly List<NomadLand> _nomadLands = new List<NomadLand>();

        public NomadLandService(MissionMessenger messenger)
        {
            messenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
            messenger.OnBuildingAdded += (_, e) =>
            {
                // Only holiday buildings placed inside an existing land are recorded; a later
                // holiday building in the same land replaces the earlier one.
                if (e.Building.BuildingModel.IsHoliday && TryGetNomadLandByLocation(e.Building.Location, out var land))
                {
                    land.HolidayBuilding = e.Building;
                }
            };
        }

        public bool IsDisposing => false;
        public HashSet<Point> NomadLandTiles { get; } = new HashSet<Point>();

        public bool TryGetNomadLandByLocation(Point location, out NomadLand nomadLand)
        {
            nomadLand = _nomadLands.FirstOrDefault(x => x.Locations.Contains(location));
            return nomadLand != null;
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            var tile = eventArgs.Tile;
            // Tiles without nomad-land sides are neither recorded nor grouped.
            if (!tile.HasNomadLandSides)
            {
                return;
            }
            NomadLandTiles.Add(tile.Location);
            // Finds the distinct existing lands reached through the tile's Nomad or NomadLand
            // sides; sides of other ground types never join lands.
            var joined = SideDirections
                .Where(x => tile.GetSide(x) == GroundType.Nomad || tile.GetSide(x) == GroundType.NomadLand)
                .Select(x => tile.Location.GetNeighbour(x))
                .Select(x => _nomadLands.FirstOrDefault(l => l.Locations.Contains(x)))
                .Where(x => x != null)
                .Distinct()
                .ToList();
            // The first joined land takes in the tile and every other joined land; with none, a
            // new land is started.
            var land = joined.FirstOrDefault() ?? new NomadLand();
            if (!_nomadLands.Contains(land))
            {
                _nomadLands.Add(land);
            }
            // Locations is a set, so adding an existing point changes nothing.
            land.Locations.Add(tile.Location);
            foreach (var other in joined.Skip(1))
            {
                land.Locations.UnionWith(other.Locations);
                // Keeps the receiving land's holiday building if it has one, otherwise takes the
                // merged land's.
                land.HolidayBuilding ??= other.HolidayBuilding;
                _nomadLands.Remove(other);
            }
        }
    }
}
