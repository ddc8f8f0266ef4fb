/*
 * Covariant view of a shop cell's product and state, with an event for state changes.
 */
using System;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IBorealShopProductCell<out TProduct>
    {
        TProduct Product { get; }
        ShopCellState State { get; }
        event EventHandler OnStateChanged;
    }
}
