/*
 * Carries the change in gold as AmountAdded; nothing here rules out zero or negative values.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class GoldChangedEventArgs : EventArgs
    {
        public int AmountAdded { get; }

        public GoldChangedEventArgs(int amountAdded)
        {
            AmountAdded = amountAdded;
        }
    }
}
