/*
 * Decides how the mission ends and offers mission-wide helpers. Win and Lose each set the finished
 * flags only once, tell the campaign service if there is one, and publish a win or lose event.
 * Losing also happens on its own when the target observer reports a lost objective. Other helpers
 * find the hand tile cards that fit a location, and destroy or restore every player building
 * except the main castle building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public class MissionService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly MissionMessenger _messenger;

        public MissionService(IMissionDataManager missionDataManager, MissionMessenger messenger, TargetObserver targetObserver)
        {
            _missionDataManager = missionDataManager;
            _messenger = messenger;
            // A lost objective ends the mission as a loss, whatever the event argument holds.
            targetObserver.OnMissionObjectiveLost += _ => Lose();
        }

        public bool IsFinished { get; private set; }
        public bool IsWon { get; private set; }

        public void Win()
        {
            // The first outcome holds: after a win, a later lost objective is ignored, and after a
            // loss a later Win does nothing.
            if (IsFinished)
            {
                return;
            }
            IsFinished = true;
            IsWon = true;
            // The campaign service is optional, so outside a campaign only the event is sent.
            CampaignScope.CampaignService?.FinishMission(true);
            _messenger.Invoke(new WinEventArgs());
        }

        public void Lose()
        {
            if (IsFinished)
            {
                return;
            }
            IsFinished = true;
            CampaignScope.CampaignService?.FinishMission(false);
            // The loss event carries the mission's boss model.
            _messenger.Invoke(new LoseEventArgs(_missionDataManager.Mission.BossModel));
        }

        public void ForceLose()
        {
            Lose();
        }

        public List<Guid> GetSuitableHandCards(Point location)
        {
            return _missionDataManager.HandCards
                .Where(id =>
                {
                    var card = _missionDataManager.MissionCards[id];
                    // A card qualifies only if it is a tile card with a tile model and at least
                    // one rotation fits the location.
                    return card.CardData.CardType == CardType.Tile
                           && card.CardData.TileModel != null
                           && CardPlayHelper.GetAvailableRotations(card.CardData.TileModel, location, _missionDataManager).Count > 0;
                })
                .ToList();
        }

        public void KillAllNonMainPlayerBuildings()
        {
            foreach (var building in GetNonMainPlayerBuildings())
            {
                building.Destroy();
            }
        }

        public void RestoreAllNonMainPlayerBuildings()
        {
            foreach (var building in GetNonMainPlayerBuildings())
            {
                building.Restore();
            }
        }

        private IEnumerable<BaseBuilding> GetNonMainPlayerBuildings()
        {
            // Gathers regular buildings, castle parts and road parts, keeps player-side ones
            // without the main building tag, and drops duplicates so each object is destroyed or
            // restored once. ToList hands the callers a snapshot to loop over.
            return _missionDataManager.Buildings.Values
                .OfType<BaseBuilding>()
                .Concat(_missionDataManager.CastleParts.Values)
                .Concat(_missionDataManager.Roads.Values.SelectMany(x => x.RoadParts))
                .Where(x => x.IsOnPlayerSide && !x.Tags.Contains(BuildingCastle.MainBuildingTag))
                .Distinct()
                .ToList();
        }
    }
}
