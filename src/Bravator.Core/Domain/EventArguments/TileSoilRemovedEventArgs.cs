/*
 * Wraps the TileSoil that was removed under the fixed code MissionEvent.TileSoilRemoved, storing
 * the reference as given.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class TileSoilRemovedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.TileSoilRemoved;

        public TileSoil TileSoil { get; }

        public TileSoilRemovedEventArgs(TileSoil tileSoil)
        {
            TileSoil = tileSoil;
        }
    }
}
