/*
 * Wraps the perk taken off the mission under the fixed code MissionEvent.PerkRemoved, with the
 * Perk reference stored as given.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class MissionPerkRemovedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.PerkRemoved;

        public Perk Perk { get; }

        public MissionPerkRemovedEventArgs(Perk perk)
        {
            Perk = perk;
        }
    }
}
