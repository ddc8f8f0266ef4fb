/*
 * Holds the product cells of one shop, tied to its building by Guid. The cell list starts empty
 * and callers fill it.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain
{
    public class BorealShop
    {
        public BorealShop(Guid buildingId)
        {
            BuildingId = buildingId;
        }

        public Guid BuildingId { get; }
        public List<IBorealShopProductCell<IBorealProduct>> ProductCells { get; } = new List<IBorealShopProductCell<IBorealProduct>>();
    }
}
