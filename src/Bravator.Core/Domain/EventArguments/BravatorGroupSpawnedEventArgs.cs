/*
 * Carries the units created by one group spawn together with the map point where they appeared, as
 * read-only values set once in the constructor.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.EventArguments
{
    public class BravatorGroupSpawnedEventArgs : EventArgs
    {
        public IReadOnlyList<IUnit> NewUnits { get; }
        public Point Location { get; }

        public BravatorGroupSpawnedEventArgs(IReadOnlyList<IUnit> newUnits, Point location)
        {
            NewUnits = newUnits;
            Location = location;
        }
    }
}
