/*
 * Reports a CurrencyStorage added to a building, giving the building's Guid and map Location
 * alongside the storage object itself.
 */
using System;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.EventArguments
{
    public class CurrencyStorageAddedEventArgs : EventArgs
    {
        public Guid BuildingId { get; }
        public Point Location { get; }
        public CurrencyStorage CurrencyStorage { get; }

        public CurrencyStorageAddedEventArgs(Guid buildingId, Point location, CurrencyStorage currencyStorage)
        {
            BuildingId = buildingId;
            Location = location;
            CurrencyStorage = currencyStorage;
        }
    }
}
