/*
 * A product with an id, a price, a corruption requirement, lock and availability flags, a reward
 * and an unlocked event.
 */
using System;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IUnlockableProduct
    {
        int Id { get; }
        int Price { get; }
        int CorruptionRequirement { get; }
        bool IsLocked { get; }
        bool IsAvailable { get; }
        bool IsFinished { get; }
        IReward Reward { get; }
        event EventHandler OnUnlocked;
    }
}
