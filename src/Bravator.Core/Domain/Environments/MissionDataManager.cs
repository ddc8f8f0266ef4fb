/*
 * An in-memory holder of one mission's state, implementing the mission data manager contract. All
 * its collections are created empty at construction. Services get this one instance and share its
 * dictionaries and lists, so a change made by one service is seen by the others. Nothing here
 * keeps those collections consistent with each other.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Environments
{
    public class MissionDataManager : IMissionDataManager
    {
        public MissionDataManager(Mission mission)
        {
            Mission = mission;
        }

        /// <summary>
        /// Returns this same object, so Current and the manager are one instance.
        /// </summary>
        public IMissionDataManager Current => this;
        public Mission Mission { get; }
        /// <summary>
        /// Keyed by point, so each map point holds at most one tile; the same holds for vaults and
        /// reserved locations.
        /// </summary>
        public Dictionary<Point, Tile> Tiles { get; } = new Dictionary<Point, Tile>();
        public HashSet<Point> AvailableLocations { get; } = new HashSet<Point>();
        public Dictionary<Border, GroundType> Borders { get; } = new Dictionary<Border, GroundType>();
        public Dictionary<Point, Guid> ReservedLocations { get; } = new Dictionary<Point, Guid>();
        public Dictionary<Guid, MissionCard> MissionCards { get; } = new Dictionary<Guid, MissionCard>();
        /// <summary>
        /// Hand, deck and discard are ordered Guid lists that allow repeats; nothing here stops one
        /// id from sitting in two of them.
        /// </summary>
        public List<Guid> HandCards { get; } = new List<Guid>();
        public List<Guid> DeckCards { get; } = new List<Guid>();
        public List<Guid> DiscardedCards { get; } = new List<Guid>();
        public Dictionary<Guid, MissionCard> BravatorMissionCards { get; } = new Dictionary<Guid, MissionCard>();
        public List<Guid> BravatorHandCards { get; } = new List<Guid>();
        public Dictionary<Guid, CampaignCard> CurrentCampaignCards { get; } = new Dictionary<Guid, CampaignCard>();
        public Dictionary<Guid, IBuilding> Buildings { get; } = new Dictionary<Guid, IBuilding>();
        public Dictionary<Point, Vault> Vaults { get; } = new Dictionary<Point, Vault>();
        public Dictionary<Guid, Road> Roads { get; } = new Dictionary<Guid, Road>();
        public Dictionary<Guid, BuildingCastle> BuildingCastles { get; } = new Dictionary<Guid, BuildingCastle>();
        public Dictionary<Guid, CastlePart> CastleParts { get; } = new Dictionary<Guid, CastlePart>();
        public Dictionary<Guid, IBaseBravatorUnit> Bravator { get; } = new Dictionary<Guid, IBaseBravatorUnit>();
        /// <summary>
        /// Created at construction like the collections, so it is never null.
        /// </summary>
        public InfluenceZoneCollection InfluenceZones { get; } = new InfluenceZoneCollection();
        /// <summary>
        /// The only settable member; the constructor doesn't set it, so it is null until someone
        /// assigns it.
        /// </summary>
        public ICooldownProvider WoodenToysCooldownProvider { get; set; }
    }
}
