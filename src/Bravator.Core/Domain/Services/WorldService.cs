/*
 * Builds up the mission board: it places tiles, creates the buildings they carry and spawns
 * vaults, villages and wonders, writing each change into the shared mission data and into the
 * castle, village, wonder, fog and blocked-location services. PlaceTile and CreateStartCastle both
 * finish through AfterTileSettled, which records border sides, recomputes which empty cells may
 * take a tile, lifts fog and refreshes blocked locations. Tile buildings go through
 * CreateBuilding, which sends towers, road parts and castle parts to their own handlers, where
 * neighbouring parts are joined into one structure. Spawns reserve their cell so no tile can later
 * land on it. PlaceTile itself performs none of the checks that CanPlaceTile makes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.Domain.Relics;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Services
{
    public class WorldService : IWorldService
    {
        /// <summary>
        /// The four edges of a tile, walked when writing borders and when collecting a tile's road
        /// or castle sides.
        /// </summary>
        private static readonly Direction[] SideDirections = { Direction.Top, Direction.Right, Direction.Bottom, Direction.Left };

        private readonly IMissionDataManager _missionDataManager;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _messenger;
        private readonly CastleService _castleService;
        private readonly FogService _fogService;
        private readonly BlockedLocationService _blockedLocationService;
        private readonly TargetObserver _targetObserver;
        private readonly IVillageService _villageService;
        private readonly IWonderService _wonderService;

        public WorldService(World world, IMissionDataManager missionDataManager, IGameDataManager gameDataManager, MissionMessenger messenger,
            CastleService castleService, FogService fogService, BlockedLocationService blockedLocationService, TargetObserver targetObserver,
            IVillageService villageService, IWonderService wonderService)
        {
            World = world;
            _missionDataManager = missionDataManager;
            _gameDataManager = gameDataManager;
            _messenger = messenger;
            _castleService = castleService;
            _fogService = fogService;
            _blockedLocationService = blockedLocationService;
            _targetObserver = targetObserver;
            _villageService = villageService;
            _wonderService = wonderService;
        }

        public World World { get; }

        /// <summary>
        /// The map is centred on the origin and both bounds are inclusive: with XLength 5, X may
        /// range from -5 to 5, which is eleven columns.
        /// </summary>
        public bool IsInsideMap(Point location)
        {
            var map = _missionDataManager.Mission.Map;
            return Math.Abs(location.X) <= map.XLength && Math.Abs(location.Y) <= map.YLength;
        }

        /// <summary>
        /// Settles the start cell with no tile model and four Field sides. If game data holds a
        /// Castle building model, it founds a one-part castle there; without one the tile still
        /// settles and null is returned.
        /// </summary>
        public CastlePart CreateStartCastle()
        {
            var location = World.StartLocation;
            var tile = new Tile(location);
            tile.Settle(null, Rotation.Rotation0, new[] { GroundType.Field, GroundType.Field, GroundType.Field, GroundType.Field });
            _missionDataManager.Tiles[location] = tile;
            var castleModel = _gameDataManager.Buildings.Values.FirstOrDefault(x => x.Type == BuildingType.Castle);
            CastlePart mainPart = null;
            if (castleModel != null)
            {
                // The main part has no castle sides, so AddCastlePart's side matching never joins
                // a neighbouring part to it.
                mainPart = new CastlePart(castleModel, location, null, new Direction[0], true);
                _missionDataManager.CastleParts.Add(mainPart.Id, mainPart);
                var castle = new Castle();
                castle.AddPart(mainPart);
                _castleService.Castles.Add(castle.Id, castle);
                _messenger.Send<IOnMissionCastleAddedConsumer>(x => x.OnMissionCastleAdded(castle));
                _messenger.Invoke(new CastlePartAddedEventArgs(mainPart));
            }
            // Runs whether or not a castle was made, and relies on the tile having been stored in
            // Tiles above.
            AfterTileSettled(location);
            return mainPart;
        }

        /// <summary>
        /// Places a vault only when its building code resolves to a VaultModel and the cell is
        /// inside the map with neither a tile nor another vault on it; otherwise it returns null.
        /// Unlike CanReserve, it does not consult ReservedLocations.
        /// </summary>
        public Vault AddVault(VaultSpawnPoint spawnPoint)
        {
            if (!_gameDataManager.Buildings.TryGetItem(spawnPoint.BuildingCode ?? string.Empty, out var model) || !(model is VaultModel vaultModel)
                || !IsInsideMap(spawnPoint.Location) || _missionDataManager.Tiles.ContainsKey(spawnPoint.Location)
                || _missionDataManager.Vaults.ContainsKey(spawnPoint.Location))
            {
                return null;
            }
            var vault = new Vault(vaultModel, spawnPoint.Location, spawnPoint.VaultSettings?.QuestSteps);
            // PlaceTile adds one progress for each tile settled next to the vault. On completion,
            // consumers are notified and the VaultOpening in-game event is raised.
            vault.QuestLine.OnAllQuestsCompleted += () =>
            {
                _messenger.Send<IOnMissionVaultOpenedConsumer>(x => x.OnMissionVaultOpened(vault));
                _messenger.InGameEventAppeared(InGameEventCode.VaultOpening, new VaultInGameEventParameters(vault));
            };
            _missionDataManager.Vaults.Add(vault.Location, vault);
            // The reservation makes CanPlaceTile reject the cell, and removing the cell from
            // AvailableLocations stops it being offered for tiles.
            _missionDataManager.ReservedLocations[vault.Location] = vault.Id;
            _missionDataManager.AvailableLocations.Remove(vault.Location);
            // AfterTileSettled only unfogs vaults near tiles settled after the spawn, so a vault
            // spawned on an already unfogged cell is unfogged here.
            if (_fogService.UnfoggedLocations.Contains(vault.Location))
            {
                vault.Unfog();
            }
            return vault;
        }

        public Village AddVillage(VillageSpawnPoint spawnPoint)
        {
            // Returns null when the building code doesn't resolve or CanReserve refuses the cell.
            if (!_gameDataManager.Buildings.TryGetItem(spawnPoint.BuildingCode ?? string.Empty, out var model) || !CanReserve(spawnPoint.Location))
            {
                return null;
            }
            var village = new Village(model, spawnPoint.Location, new Element(spawnPoint.Element, 1), spawnPoint.QuestSteps);
            // A village is captured when the tiles settled beside it complete its quest line.
            village.QuestLine.OnAllQuestsCompleted += () => _messenger.Invoke(new VillageOpenedEventArgs(village));
            _villageService.Villages.Add(village);
            Reserve(village);
            return village;
        }

        /// <summary>
        /// Shared spawn path for the wonder kinds. It returns null before calling the factory when
        /// the code doesn't resolve or the cell can't be reserved. The factory receives the
        /// resolved model and must set the wonder's Building, because Reserve reads its location
        /// and id.
        /// </summary>
        private IWonderWithBuilding AddWonder(WonderSpawnPoint spawnPoint, Func<IBuildingModel, IWonderWithBuilding> create)
        {
            if (!_gameDataManager.Buildings.TryGetItem(spawnPoint.BuildingCode ?? string.Empty, out var model) || !CanReserve(spawnPoint.Location))
            {
                return null;
            }
            var wonder = create(model);
            _wonderService.Wonders.Add(wonder);
            Reserve(wonder.Building);
            return wonder;
        }

        public IWonderWithBuilding AddTreasure(WonderSpawnPoint spawnPoint)
        {
            // The wonder is made first with no building; the building is then built with a
            // reference to the wonder and assigned back, linking the two both ways.
            return AddWonder(spawnPoint, model =>
            {
                var wonder = new CollectableWonder(spawnPoint.Bounty, null);
                wonder.Building = new TreasureBuilding(model, spawnPoint.Location, wonder);
                return wonder;
            });
        }

        public IWonderWithBuilding AddRelic(WonderSpawnPoint spawnPoint)
        {
            return AddWonder(spawnPoint, model =>
            {
                var wonder = new CollectableWonder(spawnPoint.Bounty, null);
                wonder.Building = new RelicBuilding(model, spawnPoint.Location, spawnPoint.Element, wonder);
                return wonder;
            });
        }

        public IWonderWithBuilding AddMonstersLair(WonderSpawnPoint spawnPoint)
        {
            return AddWonder(spawnPoint, model =>
            {
                var wonder = new MonstersLairWonder(spawnPoint.Bounty, null);
                wonder.Building = new MonstersLairBuilding(model, spawnPoint.Location, wonder);
                return wonder;
            });
        }

        /// <summary>
        /// A cell is free for a spawn when it is inside the map, untiled and unreserved; blocked
        /// locations are not consulted.
        /// </summary>
        private bool CanReserve(Point location)
        {
            return IsInsideMap(location) && !_missionDataManager.Tiles.ContainsKey(location) && !_missionDataManager.ReservedLocations.ContainsKey(location);
        }

        /// <summary>
        /// Maps the cell to the building's id, which CanPlaceTile and AfterTileSettled check, and
        /// withdraws the cell from tile placement.
        /// </summary>
        private void Reserve(IBuilding building)
        {
            _missionDataManager.ReservedLocations[building.Location] = building.Id;
            _missionDataManager.AvailableLocations.Remove(building.Location);
        }

        /// <summary>
        /// Validates a placement and puts a localization key in errorMessage on failure. The checks
        /// run in a fixed order: a reserved cell that is also unavailable reports LocationOccupied,
        /// and sides are compared only for free, available cells.
        /// </summary>
        public bool CanPlaceTile(TileModel tileModel, Point location, Rotation rotation, out string errorMessage)
        {
            errorMessage = null;
            if (!IsInsideMap(location) || _missionDataManager.Tiles.ContainsKey(location) || _missionDataManager.ReservedLocations.ContainsKey(location))
            {
                errorMessage = "CardPlayError_LocationOccupied";
                return false;
            }
            if (!_missionDataManager.AvailableLocations.Contains(location))
            {
                errorMessage = "CardPlayError_LocationNotAvailable";
                return false;
            }
            if (!CardPlayHelper.SidesMatch(tileModel, rotation, location, _missionDataManager))
            {
                errorMessage = "CardPlayError_SidesDoNotMatch";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Settles the tile, creates its buildings, updates availability and fog, and advances the
        /// quests of neighbouring vaults and villages, then announces the tile with the buildings
        /// actually made.
        /// </summary>
        public Tile PlaceTile(TileModel tileModel, Point location, Rotation rotation)
        {
            var tile = new Tile(location);
            tile.Settle(tileModel, rotation);
            // Stored first so that the building handlers and AfterTileSettled can find the tile.
            _missionDataManager.Tiles[location] = tile;
            var newBuildings = new List<ITileBuilding>();
            foreach (var tileBuildingModel in tileModel.Buildings ?? new List<TileBuildingModel>())
            {
                // Each building's rotation is the tile rotation added to its own. A code that
                // doesn't resolve yields null and is left out of the event.
                var building = CreateTileBuilding(tile, new TileBuilding(tileBuildingModel, rotation));
                if (building != null)
                {
                    newBuildings.Add(building);
                }
            }
            AfterTileSettled(location);
            // Each vault or village found on a neighbouring cell gains one progress for this tile.
            foreach (var neighbour in location.GetNeighboursHashSet())
            {
                if (_missionDataManager.Vaults.TryGetValue(neighbour, out var vault))
                {
                    vault.QuestLine.AddProgress(1);
                }
                // Villages are matched by location, so every village at that cell advances.
                foreach (var village in _villageService.Villages.Where(x => x.Location == neighbour))
                {
                    village.QuestLine.AddProgress(1);
                }
            }
            // Raised last, so listeners see the tile, its buildings, availability and quest
            // progress already updated.
            _messenger.Invoke(new TileAddedEventArgs(tile, newBuildings));
            return tile;
        }

        /// <summary>
        /// Puts a building from an explicit model onto an existing tile, and returns null when the
        /// location has no tile.
        /// </summary>
        public ITileBuilding SpawnBuilding(IBuildingModel buildingModel, TileBuilding tileBuilding, Point location)
        {
            if (!_missionDataManager.Tiles.TryGetValue(location, out var tile))
            {
                return null;
            }
            return CreateTileBuilding(tile, tileBuilding, buildingModel);
        }

        /// <summary>
        /// Results that are BaseBuilding instances are registered with the target observer; null
        /// results pass straight through.
        /// </summary>
        private ITileBuilding CreateTileBuilding(Tile tile, TileBuilding tileBuilding, IBuildingModel model = null)
        {
            var building = CreateBuilding(tile, tileBuilding, model);
            if (building is BaseBuilding target)
            {
                _targetObserver.AddTarget(target);
            }
            return building;
        }

        private ITileBuilding CreateBuilding(Tile tile, TileBuilding tileBuilding, IBuildingModel model)
        {
            // An explicit model wins. Otherwise the tile building's code is looked up, with a null
            // code looked up as the empty string, and an unresolved code makes the result null.
            model ??= _gameDataManager.Buildings.TryGetItem(tileBuilding.BuildingCode ?? string.Empty, out var buildingModel)
                ? buildingModel
                : null;
            if (model == null)
            {
                return null;
            }
            // Checked before the type switch, so any TowerModel becomes a Tower whatever its Type.
            if (model is TowerModel tower)
            {
                return AddTower(tower, tile.Location, tileBuilding);
            }
            switch (model.Type)
            {
                case BuildingType.Road:
                    return AddRoadPart(model, tile, tileBuilding);
                case BuildingType.Castle:
                    return AddCastlePart(model, tile, tileBuilding);
                default:
                    // Every other type becomes a plain building, which gets an influence zone only
                    // if its ZoneSize is positive.
                    var building = new Building(model, tile.Location, tileBuilding);
                    _missionDataManager.Buildings.Add(building.Id, building);
                    AddInfluenceZone(building);
                    _messenger.BuildingAdded(building);
                    return building;
            }
        }

        /// <summary>
        /// The tower joins the castle that owns a castle part on the same cell. If no castle does,
        /// the tower stays unattached but is still registered and announced.
        /// </summary>
        private Tower AddTower(TowerModel towerModel, Point location, TileBuilding tileBuilding)
        {
            var tower = new Tower(towerModel, location, tileBuilding);
            _missionDataManager.Buildings.Add(tower.Id, tower);
            var castle = _castleService.Castles.Values.FirstOrDefault(x => x.CastleParts.Any(p => p.Location == location));
            castle?.AddTower(tower);
            _messenger.TowerAdded(tower);
            return tower;
        }

        /// <summary>
        /// A part's Road sides are matched against neighbouring parts that have the opposite side
        /// open. No match starts a new road, one match extends that road, and several make the
        /// first road found absorb the others, which are removed from Roads. Example: Right and
        /// Left sides touching roads A and B in that order: the part joins A, B's parts move into A
        /// and B is removed.
        /// </summary>
        private RoadPart AddRoadPart(IBuildingModel model, Tile tile, TileBuilding tileBuilding)
        {
            var sides = SideDirections.Where(x => tile.GetSide(x) == GroundType.Road).ToArray();
            var part = new RoadPart(model, tile.Location, tileBuilding, sides);
            // Distinct keeps a road touched on two sides from being merged into itself.
            var joined = sides
                .Select(x => FindRoadPart(tile.Location.GetNeighbour(x), x.Rotate(Rotation.Rotation180)))
                .Where(x => x?.Structure != null)
                .Select(x => x.Structure)
                .Distinct()
                .ToList();
            var road = joined.FirstOrDefault();
            if (road == null)
            {
                road = new Road();
                _missionDataManager.Roads.Add(road.Id, road);
            }
            road.AddPart(part);
            foreach (var other in joined.Skip(1))
            {
                foreach (var otherPart in other.RoadParts.ToArray())
                {
                    road.AddPart(otherPart);
                }
                _missionDataManager.Roads.Remove(other.Id);
            }
            _messenger.RoadPartAdded(part);
            // UpdateCompleted is asked after every added part, and RoadCompleted is sent only when
            // it reports true.
            if (road.UpdateCompleted())
            {
                _messenger.RoadCompleted(road);
            }
            return part;
        }

        /// <summary>
        /// Linear scan over the parts of every road for one at the location with the given side
        /// open.
        /// </summary>
        private RoadPart FindRoadPart(Point location, Direction side)
        {
            return _missionDataManager.Roads.Values
                .SelectMany(x => x.RoadParts)
                .FirstOrDefault(x => x.Location == location && x.RoadSides.Contains(side));
        }

        /// <summary>
        /// Joins like AddRoadPart with one difference. When two or more castles meet, a new castle
        /// takes every part and tower of the old ones, which are removed and reported by id in the
        /// united message. A single match simply extends that castle.
        /// </summary>
        private CastlePart AddCastlePart(IBuildingModel model, Tile tile, TileBuilding tileBuilding)
        {
            var sides = SideDirections.Where(x => tile.GetSide(x) == GroundType.Castle).ToArray();
            var part = new CastlePart(model, tile.Location, tileBuilding, sides);
            // Registered before the neighbour search; it can't match itself, because only
            // neighbouring cells are searched.
            _missionDataManager.CastleParts.Add(part.Id, part);
            var joined = sides
                .Select(x => _missionDataManager.CastleParts.Values.FirstOrDefault(p =>
                    p.Location == tile.Location.GetNeighbour(x) && p.CastleSides.Contains(x.Rotate(Rotation.Rotation180))))
                .Where(x => x?.Structure != null)
                .Select(x => x.Structure)
                .Distinct()
                .ToList();
            Castle castle;
            if (joined.Count == 0)
            {
                castle = new Castle();
                castle.AddPart(part);
                _castleService.Castles.Add(castle.Id, castle);
                // The added-castle message is sent only for a brand-new single castle; merges send
                // the united message instead.
                _messenger.Send<IOnMissionCastleAddedConsumer>(x => x.OnMissionCastleAdded(castle));
            }
            else if (joined.Count == 1)
            {
                castle = joined[0];
                castle.AddPart(part);
            }
            else
            {
                castle = new Castle();
                castle.AddPart(part);
                foreach (var old in joined)
                {
                    foreach (var oldPart in old.CastleParts.ToArray())
                    {
                        castle.AddPart(oldPart);
                    }
                    foreach (var tower in old.Towers.ToArray())
                    {
                        castle.AddTower(tower);
                    }
                    _castleService.Castles.Remove(old.Id);
                }
                _castleService.Castles.Add(castle.Id, castle);
                var oldIds = joined.Select(x => x.Id).ToArray();
                _messenger.Send<IOnMissionCastlesUnitedConsumer>(x => x.OnMissionCastlesUnited(castle, oldIds));
            }
            _messenger.Invoke(new CastlePartAddedEventArgs(part));
            return part;
        }

        private void AddInfluenceZone(BaseBuilding building)
        {
            // ZoneSize is read as a basic int value, and zero or a negative value adds no zone.
            var range = building.GetAttributeBasicValue<int>(AttributeEnum.ZoneSize);
            if (range > 0)
            {
                _missionDataManager.InfluenceZones.AddZone(building.Location, range);
            }
        }

        /// <summary>
        /// Follow-up work for a newly settled tile; it expects Tiles to hold that tile already.
        /// </summary>
        private void AfterTileSettled(Point location)
        {
            var tile = _missionDataManager.Tiles[location];
            foreach (var direction in SideDirections)
            {
                // Each of the four borders, keyed by this cell and the neighbour in that
                // direction, gets this tile's ground type on that side.
                _missionDataManager.Borders[new Border(location, location.GetNeighbour(direction))] = tile.GetSide(direction);
            }
            _missionDataManager.AvailableLocations.Remove(location);
            // A neighbour becomes available only if it is inside the map, untiled, unreserved and
            // not blocked. Cells that are already available stay available.
            foreach (var neighbour in location.GetNeighboursHashSet())
            {
                if (IsInsideMap(neighbour) && !_missionDataManager.Tiles.ContainsKey(neighbour) && !_missionDataManager.ReservedLocations.ContainsKey(neighbour)
                    && !_blockedLocationService.BlockedLocations.Contains(neighbour))
                {
                    _missionDataManager.AvailableLocations.Add(neighbour);
                }
            }
            // The square range of radius 1 around the tile, clipped to the map, is unfogged
            // together with any vaults and wonder buildings on it.
            var unfogged = location.GetSquareRangeHashSet(1).Where(IsInsideMap).ToList();
            _fogService.Unfog(unfogged);
            foreach (var point in unfogged)
            {
                if (_missionDataManager.Vaults.TryGetValue(point, out var vault))
                {
                    vault.Unfog();
                }
            }
            // Wonders without a building are skipped, and each building kind is cast separately to
            // reach UpdateFog.
            foreach (var wonder in _wonderService.Wonders.OfType<IWonderWithBuilding>())
            {
                if (unfogged.Contains(wonder.Building.Location))
                {
                    (wonder.Building as TreasureBuilding)?.UpdateFog(false);
                    (wonder.Building as MonstersLairBuilding)?.UpdateFog(false);
                    (wonder.Building as RelicBuilding)?.UpdateFog(false);
                }
            }
            // Runs last, so the availability computed above used the blocked set from before this
            // tile.
            _blockedLocationService.UpdateBlockedLocations();
        }
    }
}
