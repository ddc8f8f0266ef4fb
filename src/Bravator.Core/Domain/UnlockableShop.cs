/*
 * Pairs a shop's act node model with its products keyed by integer id. The dictionary reference is
 * stored as passed, so later changes to it show through Products.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class UnlockableShop
    {
        public ActNodeModel ShopModel { get; }
        public Dictionary<int, IUnlockableProduct> Products { get; }

        public UnlockableShop(ActNodeModel shopModel, Dictionary<int, IUnlockableProduct> products)
        {
            ShopModel = shopModel;
            Products = products;
        }
    }
}
