/*
 * Pairs an act-node model with its products keyed by int. Both are stored as the references passed
 * in.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Shops
{
    public class Shop
    {
        public ActNodeModel ShopModel { get; }
        public Dictionary<int, Product> Products { get; }

        public Shop(ActNodeModel shopModel, Dictionary<int, Product> products)
        {
            ShopModel = shopModel;
            Products = products;
        }
    }
}
