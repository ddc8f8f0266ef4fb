/*
 * Works out where and how a card can be played on the mission map. Tile placement tests every
 * free, available location against each rotation, and each side touching an existing tile that has
 * sides must match that tile's facing side. GetSuitableLocations builds on this for tile cards and
 * uses castle-part, tile or camp rules for other cards. Further helpers report how many hand cards
 * a spell needs preselected and which castles accept a whole-tower swap or a rune.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Services;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Helpers
{
    public static class CardPlayHelper
    {
        /// <summary>
        /// Spell setting key whose integer value gives how many other hand cards must be chosen
        /// before the spell is played.
        /// </summary>
        public const string PreselectCountSetting = "PreselectCount";

        /// <summary>
        /// The four neighbour directions checked for edge matching; diagonals are not considered.
        /// </summary>
        private static readonly Direction[] SideDirections = { Direction.Top, Direction.Right, Direction.Bottom, Direction.Left };

        public static List<Rotation> GetAvailableRotations(string tileCode, Point location, IMissionDataManager missionDataManager)
        {
            if (!GameDataManager.Instance.Tiles.TryGetItem(tileCode, out var tileModel))
            {
                // An unknown tile code gives null, the same result as a known tile with no fitting
                // rotation.
                return null;
            }
            var rotations = GetAvailableRotations(tileModel, location, missionDataManager);
            // An empty list is turned into null, so callers test for null only.
            return rotations.Count > 0 ? rotations : null;
        }

        public static List<Rotation> GetAvailableRotations(TileModel tileModel, Point location, IMissionDataManager missionDataManager)
        {
            var result = new List<Rotation>();
            // Locations outside the available set, or already holding a tile, get an empty list
            // and no rotation is tried.
            if (!missionDataManager.AvailableLocations.Contains(location) || missionDataManager.Tiles.ContainsKey(location))
            {
                return result;
            }
            // Tries every Rotation enum value in declaration order, so the result keeps that
            // order.
            foreach (Rotation rotation in Enum.GetValues(typeof(Rotation)))
            {
                if (SidesMatch(tileModel, rotation, location, missionDataManager))
                {
                    result.Add(rotation);
                }
            }
            return result;
        }

        public static bool SidesMatch(TileModel tileModel, Rotation rotation, Point location, IMissionDataManager missionDataManager)
        {
            return SidesMatch(tileModel, rotation, location, missionDataManager.Tiles);
        }

        public static bool SidesMatch(TileModel tileModel, Rotation rotation, Point location, IDictionary<Point, Tile> tiles)
        {
            // Null sides become an empty array, and because its length is not 4, every side is
            // then treated as Field.
            var sides = tileModel.Sides ?? new GroundType[0];
            foreach (var direction in SideDirections)
            {
                // An empty neighbour cell, or a neighbour without sides, places no constraint on
                // this direction.
                if (!tiles.TryGetValue(location.GetNeighbour(direction), out var neighbour) || neighbour.Sides == null)
                {
                    continue;
                }
                // Picks the tile side that faces this direction after rotation; adding 4 keeps the
                // value non-negative before the modulo. For example, direction value 1 with
                // rotation value 3 gives (1 - 3 + 4) % 4 = 2.
                var side = sides.Length == 4 ? sides[((int)direction - (int)rotation + 4) % 4] : GroundType.Field;
                // Compares against the neighbour's side that points back toward this location,
                // which is the direction turned by 180 degrees.
                if (side != neighbour.GetSide(direction.Rotate(Rotation.Rotation180)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Non-tile cards get a fixed set of targets: towers go on castle-part locations, other
        /// buildings and units on non-neutral tiles, camps on any placed tile, and anything else on
        /// nothing. The tower check comes first, so a TowerModel never falls into the general
        /// building case.
        /// </summary>
        public static HashSet<Point> GetSuitableLocations(ICardData cardData, IMissionDataManager missionDataManager, INomadLandService nomadLandService)
        {
            var result = new HashSet<Point>();
            var tileModel = cardData.TileModel;
            if (tileModel == null)
            {
                if (cardData.SpawnObjectBuildingModel is TowerModel)
                {
                    result.UnionWith(missionDataManager.CastleParts.Values.Select(x => x.Location));
                }
                else if (cardData.SpawnObjectBuildingModel != null || cardData.SpawnObjectUnitModel != null)
                {
                    result.UnionWith(missionDataManager.Tiles.Where(x => !x.Value.IsNeutral).Select(x => x.Key));
                }
                else if (cardData.SpawnObjectCampData != null)
                {
                    result.UnionWith(missionDataManager.Tiles.Keys);
                }
                return result;
            }
            foreach (var location in missionDataManager.AvailableLocations)
            {
                // Tile cards keep only available locations where at least one rotation fits.
                if (GetAvailableRotations(tileModel, location, missionDataManager).Count > 0)
                {
                    result.Add(location);
                }
            }
            return result;
        }

        /// <summary>
        /// Only the first spell with a positive PreselectCount counts. The method returns true only
        /// if other hand cards exist, and the out values are still set when it returns false.
        /// </summary>
        public static bool CardNeedPreselectedCards(MissionCard missionCard, IMissionDataManager missionDataManager, out int minCount, out int maxCount, out HashSet<Guid> preselectCards)
        {
            minCount = 0;
            maxCount = 0;
            preselectCards = new HashSet<Guid>();
            var spells = missionCard.CardData.Spells;
            if (spells == null)
            {
                return false;
            }
            foreach (var spellCode in spells)
            {
                if (GameDataManager.Instance.Spells.TryGetItem(spellCode, out var spell)
                    && spell.Settings != null
                    && spell.Settings.TryGetValue(PreselectCountSetting, out var value)
                    && int.TryParse(value, out var count)
                    && count > 0)
                {
                    // Excludes the card being played, so it cannot preselect itself.
                    preselectCards = new HashSet<Guid>(missionDataManager.HandCards.Where(x => x != missionCard.Id));
                    // Caps the request by the cards on hand; for example, a count of 3 with 2
                    // other cards gives both minimum and maximum 2.
                    maxCount = Math.Min(count, preselectCards.Count);
                    minCount = maxCount;
                    return preselectCards.Count > 0;
                }
            }
            return false;
        }

        public static IEnumerable<Castle> GetCastleForAllTowerCard(CastleService castleService)
        {
            // ToList builds the list at call time, so later castle changes do not alter the
            // returned sequence.
            return castleService.Castles.Values.Where(x => x.CanReplaceAllTowers()).ToList();
        }

        /// <summary>
        /// Collects every castle and building castle that accepts this rune code, castles first, in
        /// a single list of entities.
        /// </summary>
        public static List<IEntity> GetTargetItemForRune(RuneModel runeModel, IMissionDataManager missionDataManager, CastleService castleService)
        {
            var result = new List<IEntity>();
            result.AddRange(castleService.Castles.Values.Where(x => x.CanAddRune(runeModel.Code)));
            result.AddRange(missionDataManager.BuildingCastles.Values.Where(x => x.CanAddRune(runeModel.Code)));
            return result;
        }
    }
}
