/*
 * Carries no data; its fixed EventCode, MissionEvent.ActNodeFinished, is the whole message to
 * listeners.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments.Campaign
{
    public class ActNodeFinishedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.ActNodeFinished;
    }
}
