/*
 * Passes the Road that was completed to handlers, set once in the constructor.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class RoadCompletedEventArgs : EventArgs
    {
        public Road Road { get; }

        public RoadCompletedEventArgs(Road road)
        {
            Road = road;
        }
    }
}
