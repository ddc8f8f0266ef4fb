/*
 * Exposes the mission's Boreal shops, keyed by their identifiers.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain.Services
{
    public interface IBorealShopService
    {
        Dictionary<Guid, BorealShop> Shops { get; }
    }
}
