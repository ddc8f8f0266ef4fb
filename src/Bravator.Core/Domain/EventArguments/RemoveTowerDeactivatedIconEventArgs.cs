/*
 * Asks listeners, under MissionEvent.RemoveTowerDeactivatedIcon, to drop the deactivated icon
 * shown for the given Tower; the Tower reference identifies which icon is meant.
 */
using System;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class RemoveTowerDeactivatedIconEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.RemoveTowerDeactivatedIcon;

        public Tower Tower { get; }

        public RemoveTowerDeactivatedIconEventArgs(Tower tower)
        {
            Tower = tower;
        }
    }
}
