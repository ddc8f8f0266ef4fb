/*
 * Wraps an added IWonder under the fixed code MissionEvent.OnWonderAdded, so messenger listeners
 * for that code receive the wonder itself.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class WonderAddedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.OnWonderAdded;

        public IWonder Wonder { get; }

        public WonderAddedEventArgs(IWonder wonder)
        {
            Wonder = wonder;
        }
    }
}
