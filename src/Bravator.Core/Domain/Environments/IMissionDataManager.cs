/*
 * Defines the shared mission state that services read and change. It covers the mission, map
 * tiles, borders and reserved locations, and the player's and bravators' cards keyed by Guid with
 * hand, deck and discard lists. It also covers campaign cards, buildings, vaults, roads, castles,
 * bravator units, influence zones and a cooldown provider.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Environments
{
    public interface IMissionDataManager
    {
        /// <summary>
        /// Gives callers the manager to work on; the implementation shown returns itself.
        /// </summary>
        IMissionDataManager Current { get; }
        Mission Mission { get; }
        Dictionary<Point, Tile> Tiles { get; }
        HashSet<Point> AvailableLocations { get; }
        Dictionary<Border, GroundType> Borders { get; }
        Dictionary<Point, Guid> ReservedLocations { get; }
        Dictionary<Guid, MissionCard> MissionCards { get; }
        List<Guid> HandCards { get; }
        List<Guid> DeckCards { get; }
        List<Guid> DiscardedCards { get; }
        Dictionary<Guid, MissionCard> BravatorMissionCards { get; }
        List<Guid> BravatorHandCards { get; }
        Dictionary<Guid, CampaignCard> CurrentCampaignCards { get; }
        Dictionary<Guid, IBuilding> Buildings { get; }
        Dictionary<Point, Vault> Vaults { get; }
        Dictionary<Guid, Road> Roads { get; }
        Dictionary<Guid, BuildingCastle> BuildingCastles { get; }
        Dictionary<Guid, CastlePart> CastleParts { get; }
        Dictionary<Guid, IBaseBravatorUnit> Bravator { get; }
        InfluenceZoneCollection InfluenceZones { get; }
        ICooldownProvider WoodenToysCooldownProvider { get; }
    }
}
