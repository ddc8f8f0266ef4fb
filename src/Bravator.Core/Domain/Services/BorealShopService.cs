/*
 * Holds BorealShop instances keyed by Guid in one dictionary.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain.Services
{
    public class BorealShopService : IBorealShopService
    {
        public Dictionary<Guid, BorealShop> Shops { get; } = new Dictionary<Guid, BorealShop>();
    }
}
