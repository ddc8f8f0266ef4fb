/*
 * Event data naming a tower for the AddTowerDeactivatedIcon mission event; EventCode is fixed, so
 * every instance reports that code.
 */
using System;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class AddTowerDeactivatedIconEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.AddTowerDeactivatedIcon;

        public Tower Tower { get; }

        public AddTowerDeactivatedIconEventArgs(Tower tower)
        {
            Tower = tower;
        }
    }
}
