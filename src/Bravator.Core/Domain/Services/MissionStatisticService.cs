using System;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public class MissionStatisticService
    {
        public MissionStatisticService(MissionMessenger messenger)
        {
            messenger.OnTowerAdded += OnTowerAdded;
            messenger.OnCardPlayed += (_, _) => PlayedCardsCount++;
        }

        public DefenceStatistic DefenceStatistic { get; } = new DefenceStatistic();
        public int PlayedCardsCount { get; private set; }

        private void OnTowerAdded(Tower tower)
        {
            DefenceStatistic.AddDefence(tower.Location, Math.Max(1, tower.GetAttributeBasicValue<int>(AttributeEnum.Damage)));
        }
    }
}
