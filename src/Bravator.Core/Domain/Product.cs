/*
 * A shop item offering a card model at a fixed price, starting sold or unsold. Only code in the
 * same assembly can mark it sold through Sell, which raises OnSold on every call, even when the
 * item is already sold.
 */
using System;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class Product
    {
        public int Id { get; }
        public CardModel CardModel { get; }
        public int Price { get; }
        public bool IsSold { get; private set; }

        public event EventHandler OnSold;

        public Product(int id, CardModel cardModel, int price, bool isSold)
        {
            Id = id;
            CardModel = cardModel;
            Price = price;
            IsSold = isSold;
        }

        internal void Sell()
        {
            IsSold = true;
            OnSold?.Invoke(this, EventArgs.Empty);
        }
    }
}
