/*
 * Runs the unlockable shop on the campaign's active node. Products are unlocked for corruption,
 * and a card or an enchant can be chosen in advance for their rewards. Every method first resolves
 * the shop and the product from the current active node. Once the campaign moves to a node of
 * another type, Buy returns false and the other methods do nothing or return empty results. Buying
 * and card selection save the campaign, but enchant selection does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Enums;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public class UnlockableShopService
    {
        public static UnlockableShopService Instance { get; set; }

        private readonly CampaignService _campaignService;

        public UnlockableShopService(CampaignService campaignService)
        {
            _campaignService = campaignService;
        }

        public UnlockableShop Shop
        {
            get
            {
                var node = _campaignService.Campaign?.ActiveNode;
                return node != null && node.Type == ActNodeType.Unlockable ? _campaignService.GetUnlockableShop(node) : null;
            }
        }

        private UnlockableProduct GetProduct(int productId)
        {
            var shop = Shop;
            // An unknown id gives null. The cast throws if a stored product is not an
            // UnlockableProduct.
            return shop != null && shop.Products.TryGetValue(productId, out var product) ? (UnlockableProduct)product : null;
        }

        public bool Buy(int productId)
        {
            var product = GetProduct(productId);
            var campaign = _campaignService.Campaign;
            // Unlocked products cannot be bought again, and locked ones cannot be bought at all.
            // Affordability is checked before any corruption is paid.
            if (product == null || product.IsUnlocked || product.IsLocked || !campaign.CanPay(product.Price))
            {
                return false;
            }

            _campaignService.PayCorruption(product.Price);
            product.Unlock();
            _campaignService.Save();
            return true;
        }

        public Guid[] GetSelectedProducts()
        {
            var shop = Shop;
            if (shop == null)
            {
                // With no active shop, the result is an empty array rather than null.
                return new Guid[0];
            }

            // Collects the campaign card ids already pre-selected on any product of the shop.
            return shop.Products.Values
                .Where(x => x.Reward.SelectedCampaignCardId.HasValue)
                .Select(x => x.Reward.SelectedCampaignCardId.Value)
                .ToArray();
        }

        public void CardOnProductSelected(int productId, string cardCode, Guid? campaignCardId)
        {
            var product = GetProduct(productId);
            // Finished products keep their selection; the call changes nothing and does not save.
            if (product == null || product.IsFinished)
            {
                return;
            }

            product.Reward.PreSelectCard(cardCode, campaignCardId);
            _campaignService.Save();
        }

        public void CardOnProductDeselected(int productId)
        {
            var product = GetProduct(productId);
            if (product == null || product.IsFinished)
            {
                return;
            }

            // Deselecting clears both the card code and the campaign card id.
            product.Reward.PreSelectCard(null, null);
            _campaignService.Save();
        }

        public void EnchantOnProductSelected(int productId, EnchantCode enchantCode)
        {
            // The enchant is set only on enchant products that are not finished and that offer
            // that enchant. The campaign is not saved here.
            if (GetProduct(productId) is EnchantUnlockableProduct product && !product.IsFinished && product.Enchants.Contains(enchantCode))
            {
                product.SelectedEnchant = enchantCode;
            }
        }
    }
}
