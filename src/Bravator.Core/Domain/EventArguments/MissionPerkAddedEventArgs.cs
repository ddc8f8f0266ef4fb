/*
 * Wraps a perk just added to the mission; the fixed code MissionEvent.PerkAdded lets messenger
 * subscribers receive it.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class MissionPerkAddedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.PerkAdded;

        public Perk Perk { get; }

        public MissionPerkAddedEventArgs(Perk perk)
        {
            Perk = perk;
        }
    }
}
