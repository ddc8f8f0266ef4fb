/*
 * Collects mission and campaign statistics by subscribing to messenger events in its constructor:
 * tower defence values, cards played, Bravator units destroyed and vaults opened. Mission-level
 * figures live on this service, while campaign totals are added to the shared campaign statistic
 * object.
 */
using System;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public class MissionStatisticService
    {
        private readonly CampaignStatistic _campaignStatistic;

        public MissionStatisticService(MissionMessenger messenger, CampaignStatistic campaignStatistic)
        {
            _campaignStatistic = campaignStatistic;
            messenger.OnTowerAdded += OnTowerAdded;
            // Each played card counts both for this mission and for the campaign.
            messenger.OnCardPlayed += (_, _) =>
            {
                PlayedCardsCount++;
                _campaignStatistic.CardsPlayedByPlayer++;
            };
            messenger.OnBravatorGroupSpawned += OnBravatorGroupSpawned;
            messenger.OnInGameEventAppeared += OnInGameEventAppeared;
        }

        public DefenceStatistic DefenceStatistic { get; } = new DefenceStatistic();
        public int PlayedCardsCount { get; private set; }

        private void OnTowerAdded(Tower tower)
        {
            // Each tower adds at least 1 defence at its location, so a tower with 0 damage still
            // counts.
            DefenceStatistic.AddDefence(tower.Location, Math.Max(1, tower.GetAttributeBasicValue<int>(AttributeEnum.Damage)));
        }

        private void OnBravatorGroupSpawned(object sender, BravatorGroupSpawnedEventArgs eventArgs)
        {
            foreach (var unit in eventArgs.NewUnits)
            {
                // A handler is attached to each spawned unit, so every destroyed unit adds one to
                // the campaign kill count.
                unit.OnDestroyed += (_, _) => _campaignStatistic.BravatorKilled++;
            }
        }

        private void OnInGameEventAppeared(object sender, InGameEventAppearedEventArgs eventArgs)
        {
            // Only the vault-opening in-game event is counted.
            if (eventArgs.InGameEventCode == InGameEventCode.VaultOpening)
            {
                _campaignStatistic.VaultsOpened++;
            }
        }
    }
}
