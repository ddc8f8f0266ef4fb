/*
 * Campaign card contract: card data, optional boreal unit data, price, enchant, use counts and
 * behaviour flags, with events for changes to price, use count and enchant.
 */
using System;
using Bravator.Core.Domain.Camps.Data;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ICard : IEntity
    {
        ICardData CardData { get; }
        CampaignBorealUnitData CampaignBorealUnitData { get; }
        /// <summary>
        /// Price, UseCount and UseCountLeft are nullable, so callers must handle a missing value.
        /// </summary>
        int? Price { get; }
        EnchantCode EnchantCode { get; }
        int? UseCount { get; }
        bool RememberUseCountDuringCampaign { get; }
        int? UseCountLeft { get; }
        bool IsFavourite { get; }
        bool IsStatic { get; }
        bool IsLoop { get; }
        bool IsDeathGrow { get; }
        bool FreeMove { get; }
        bool IsGoldScale { get; }
        bool IsGoldMultiplier { get; }
        bool IsEthereal { get; }

        event PriceChangedEventHandler OnPriceChanged;
        event UseCountChangedEventHandler OnUseCountChanged;
        event EnchantAddedEventHandler OnEnchantChanged;
    }
}
