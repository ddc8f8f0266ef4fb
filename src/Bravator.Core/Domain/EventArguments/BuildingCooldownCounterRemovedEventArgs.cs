/*
 * Signals under MissionEvent.BuildingCooldownCounterRemoved that the cooldown counter with the
 * given Id is gone; only the Guid is carried, with no location or icon.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class BuildingCooldownCounterRemovedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.BuildingCooldownCounterRemoved;

        public Guid Id { get; }

        public BuildingCooldownCounterRemovedEventArgs(Guid id)
        {
            Id = id;
        }
    }
}
