/*
 * Reports one map point cleared of fog; it implements the non-generic IEventArgs and defines no
 * EventCode of its own.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Messengers;

namespace Bravator.Core.Domain.EventArguments
{
    public class LocationUnfoggedEventArgs : EventArgs, IEventArgs
    {
        public Point Location { get; }

        public LocationUnfoggedEventArgs(Point location)
        {
            Location = location;
        }
    }
}
