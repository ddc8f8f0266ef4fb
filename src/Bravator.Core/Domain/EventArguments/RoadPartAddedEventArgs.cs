/*
 * Hands handlers the single RoadPart that was added, not a whole Road.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class RoadPartAddedEventArgs : EventArgs
    {
        public RoadPart RoadPart { get; }

        public RoadPartAddedEventArgs(RoadPart roadPart)
        {
            RoadPart = roadPart;
        }
    }
}
