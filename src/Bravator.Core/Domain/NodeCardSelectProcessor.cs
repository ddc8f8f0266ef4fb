/*
 * Adapts a reward to the card selection interface for an act node. Selection calls are forwarded
 * to the reward, and the finish callback runs after a grant attempt or a skip. Each finishing
 * method returns early once the reward is received, so the callback is not run again after that.
 */
using System;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class NodeCardSelectProcessor : ICardSelectProcessor
    {
        private readonly Action _onFinished;

        public ActNode Node { get; }
        public Reward Reward { get; }
        public string CardSelectActionTranslation => Reward.CardSelectActionTranslation;
        /// <summary>
        /// Once the reward is received, an empty array is returned, so a view that reads this after
        /// finishing shows no cards.
        /// </summary>
        public SelectableCard[] CardsToSelect => Reward.IsReceived ? new SelectableCard[0] : Reward.CardsToSelect;
        public RewardCardSelectMode SelectMode => Reward.SelectMode;
        public int SkipCorruptionPrice => Reward.SkipCorruptionPrice;

        public NodeCardSelectProcessor(ActNode node, Reward reward, Action onFinished)
        {
            Node = node;
            Reward = reward;
            _onFinished = onFinished;
        }

        public void GetReward(string cardCode, Guid? campaignCardId = null)
        {
            if (Reward.IsReceived)
            {
                return;
            }

            // The callback runs even when the reward declines to grant, for example with no
            // campaign loaded. Only an already received reward stops it.
            Reward.GetReward(cardCode, campaignCardId);
            _onFinished?.Invoke();
        }

        public void PreSelectCard(string cardCode, Guid? campaignCardId = null)
        {
            Reward.PreSelectCard(cardCode, campaignCardId);
        }

        public void GetReward()
        {
            // Without a preselected card there is nothing to grant, so the callback is skipped
            // too.
            if (Reward.IsReceived || !Reward.RewardIsSelected)
            {
                return;
            }

            Reward.GetReward();
            _onFinished?.Invoke();
        }

        public void Skip()
        {
            if (Reward.IsReceived)
            {
                return;
            }

            Reward.Skip();
            _onFinished?.Invoke();
        }
    }
}
