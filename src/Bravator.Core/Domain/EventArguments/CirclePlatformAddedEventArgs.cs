/*
 * Wraps an added CirclePlatform; its EventCode is MissionEvent.BorealCircleAdded, so listeners
 * subscribe to that code rather than to a code matching the class name.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class CirclePlatformAddedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.BorealCircleAdded;

        public CirclePlatform CirclePlatform { get; }

        public CirclePlatformAddedEventArgs(CirclePlatform circlePlatform)
        {
            CirclePlatform = circlePlatform;
        }
    }
}
