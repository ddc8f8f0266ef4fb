/*
 * Drives a card-choice reward: cards on offer, select mode, action text key and corruption cost of
 * skipping, with calls to preselect, claim or skip.
 */
using System;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Cards
{
    public interface ICardSelectProcessor
    {
        string CardSelectActionTranslation { get; }
        SelectableCard[] CardsToSelect { get; }
        RewardCardSelectMode SelectMode { get; }
        int SkipCorruptionPrice { get; }
        void GetReward(string cardCode, Guid? campaignCardId = null);
        void PreSelectCard(string cardCode, Guid? campaignCardId = null);
        void GetReward();
        void Skip();
    }
}
