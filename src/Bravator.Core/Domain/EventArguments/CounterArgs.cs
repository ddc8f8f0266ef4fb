/*
 * Carries a counter's current and maximum values as two ints; nothing here keeps CurrentValue
 * within MaxValue.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class CounterArgs : EventArgs
    {
        public int CurrentValue { get; }
        public int MaxValue { get; }

        public CounterArgs(int currentValue, int maxValue)
        {
            CurrentValue = currentValue;
            MaxValue = maxValue;
        }
    }
}
