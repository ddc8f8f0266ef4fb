/*
 * Wraps a newly added CastlePart under the fixed code MissionEvent.OnCastlePartAdd, so messenger
 * subscribers to that code receive the part itself.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class CastlePartAddedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.OnCastlePartAdd;

        public CastlePart CastlePart { get; }

        public CastlePartAddedEventArgs(CastlePart castlePart)
        {
            CastlePart = castlePart;
        }
    }
}
