/*
 * Wraps the Village that was opened under the fixed code MissionEvent.VillageOpened, with the
 * reference stored as passed.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class VillageOpenedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.VillageOpened;

        public Village Village { get; }

        public VillageOpenedEventArgs(Village village)
        {
            Village = village;
        }
    }
}
