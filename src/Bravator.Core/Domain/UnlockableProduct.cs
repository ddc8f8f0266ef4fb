/*
 * Shop product wrapping a reward; its price and corruption requirement are read from the reward's
 * model. Locked status is computed live from the campaign's corruption value. The unlocked flag is
 * stored and only turns true through Unlock, which then raises OnUnlocked.
 */
using System;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain
{
    public class UnlockableProduct : IUnlockableProduct
    {
        private readonly Campaign _campaign;

        public int Id { get; }
        public Reward Reward { get; }
        IReward IUnlockableProduct.Reward => Reward;
        public int Price => Reward.Model.Price;
        public int CorruptionRequirement => Reward.Model.CorruptionRequirement;
        /// <summary>
        /// Example: a requirement of 5 with campaign corruption 4 is locked; at 5 or above it is
        /// not.
        /// </summary>
        public bool IsLocked => _campaign.CorruptionValue < CorruptionRequirement;
        public bool IsUnlocked { get; private set; }
        public bool IsAvailable => IsUnlocked;
        public bool IsFinished => Reward.IsReceived;

        public event EventHandler OnUnlocked;

        public UnlockableProduct(int id, Reward reward, Campaign campaign, bool isUnlocked)
        {
            Id = id;
            Reward = reward;
            _campaign = campaign;
            IsUnlocked = isUnlocked;
        }

        internal void Unlock()
        {
            IsUnlocked = true;
            OnUnlocked?.Invoke(this, EventArgs.Empty);
        }
    }
}
