/*
 * Campaign operations: adding, removing, upgrading and enchanting cards by identifier, paying
 * corruption, and saving campaign state.
 */
using System;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public interface ICampaignService
    {
        Campaign Campaign { get; }
        CampaignCard AddCard(string cardCode);
        bool RemoveCard(Guid campaignCardId);
        bool UpgradeCard(Guid campaignCardId);
        bool EnchantCard(Guid campaignCardId, EnchantCode enchantCode);
        void PayCorruption(int value);
        void Save();
    }
}
