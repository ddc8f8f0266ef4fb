/*
 * Enchants a campaign card by its id with the given code, and supplies the translation and icon
 * for the card-select action.
 */
using System;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEnchantProcessor
    {
        string CardSelectActionTranslation { get; }
        string CardSelectActionIcon { get; }
        void EnchantCard(Guid campaignCardId, EnchantCode enchantCode);
    }
}
