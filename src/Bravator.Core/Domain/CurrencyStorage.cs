/*
 * Holds a silver amount at a map location and raises OnCurrencyChanged on each nonzero change.
 */
using System;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class CurrencyStorage : BaseEntity
    {
        public CurrencyStorage(Point location)
        {
            Location = location;
        }

        public event Action OnCurrencyChanged;

        public int SilverAmount { get; private set; }

        public void AddSilver(int amount)
        {
            if (amount == 0)
            {
                return;
            }
            // Negative amounts subtract, but the total is clamped at zero: 5 plus -8 gives 0.
            SilverAmount = Math.Max(0, SilverAmount + amount);
            OnCurrencyChanged?.Invoke();
        }
    }
}
