/*
 * Passes the building that was activated to handlers; the constructor stores the reference as
 * given, with no null check.
 */
using System;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.EventArguments
{
    public class BuildingActivatedEventArgs : EventArgs
    {
        public IBuilding Building { get; }

        public BuildingActivatedEventArgs(IBuilding building)
        {
            Building = building;
        }
    }
}
