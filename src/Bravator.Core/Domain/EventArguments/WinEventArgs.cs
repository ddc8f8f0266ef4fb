/*
 * Unlike the fixed-code events, EventCode here is chosen by the caller and defaults to
 * MissionEvent.Win, so this one class can carry other codes.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class WinEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode { get; }

        public WinEventArgs(MissionEvent eventCode = MissionEvent.Win)
        {
            EventCode = eventCode;
        }
    }
}
