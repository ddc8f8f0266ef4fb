/*
 * Signals removal of a timed restore counter; only the provider is passed, typed as IEntity rather
 * than IBuilding as in the creation event, and no restorable entity is given.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class RestoreByTimeCooldownCounterRemovedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.RestoreByTimeCooldownCounterRemoved;

        public IEntity RestoreProvider { get; }

        public RestoreByTimeCooldownCounterRemovedEventArgs(IEntity restoreProvider)
        {
            RestoreProvider = restoreProvider;
        }
    }
}
