/*
 * Reward that combines card selection and enchanting with its code and type, whether it was
 * selected, and the selected campaign card id or card code.
 */
using System;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IReward : ICardSelectProcessor, IEnchantProcessor
    {
        string RewardCode { get; }
        RewardTypeCode RewardTypeCode { get; }
        bool RewardIsSelected { get; }
        Guid? SelectedCampaignCardId { get; }
        string SelectedCardCode { get; }
    }
}
