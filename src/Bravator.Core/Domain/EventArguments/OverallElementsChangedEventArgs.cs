/*
 * Has no payload; listeners learn only that MissionEvent.OverallElementsChanged fired and get no
 * details of what changed.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class OverallElementsChangedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.OverallElementsChanged;
    }
}
