/*
 * Has no payload; its fixed EventCode, MissionEvent.DayStarted, is the whole message to listeners.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class DayStartedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.DayStarted;
    }
}
