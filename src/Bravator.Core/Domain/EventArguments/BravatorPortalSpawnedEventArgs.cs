/*
 * Wraps a newly spawned BravatorPortal for mission listeners, with EventCode fixed to
 * MissionEvent.BravatorPortalSpawned so a messenger can route it by that code.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class BravatorPortalSpawnedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.BravatorPortalSpawned;

        public BravatorPortal BravatorPortal { get; }

        public BravatorPortalSpawnedEventArgs(BravatorPortal bravatorPortal)
        {
            BravatorPortal = bravatorPortal;
        }
    }
}
