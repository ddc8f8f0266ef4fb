/*
 * Carries no data; the fixed EventCode, MissionEvent.NightStarted, alone tells listeners that
 * night began.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class NightStartedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.NightStarted;
    }
}
