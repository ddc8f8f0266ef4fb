/*
 * Announces a timed restore counter under MissionEvent.RestoreByTimeCooldownCounterCreated, naming
 * the building that provides the restore and the restorable entity it acts on. The matching
 * removal event keeps only the provider.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class RestoreByTimeCooldownCounterCreatedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.RestoreByTimeCooldownCounterCreated;

        public IBuilding RestoreProvider { get; }
        public IRestorable RestorableEntity { get; }

        public RestoreByTimeCooldownCounterCreatedEventArgs(IBuilding restoreProvider, IRestorable restorableEntity)
        {
            RestoreProvider = restoreProvider;
            RestorableEntity = restorableEntity;
        }
    }
}
