/*
 * Hands handlers the building that was just added; the reference is stored exactly as passed, with
 * no null check.
 */
using System;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.EventArguments
{
    public class BuildingAddedEventArgs : EventArgs
    {
        public IBuilding Building { get; }

        public BuildingAddedEventArgs(IBuilding building)
        {
            Building = building;
        }
    }
}
