/*
 * Sells the products of the shop on the campaign's active node for campaign corruption and adds
 * each bought card to the campaign.
 */
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Shops;

namespace Bravator.Core.Domain.Services
{
    public class ShopService
    {
        private readonly CampaignService _campaignService;

        public ShopService(CampaignService campaignService)
        {
            _campaignService = campaignService;
        }

        public Shop GetActiveShop()
        {
            var node = _campaignService.Campaign?.ActiveNode;
            return node != null && node.Type == ActNodeType.Shop ? _campaignService.GetShop(node) : null;
        }

        public bool Buy(int productId)
        {
            var shop = GetActiveShop();
            var campaign = _campaignService.Campaign;
            // Buying fails with nothing changed if there is no active shop, the id is unknown, the
            // product is already sold or the campaign cannot pay. Otherwise the service pays, adds
            // the card, marks the product sold and then saves the campaign.
            if (shop == null || !shop.Products.TryGetValue(productId, out var product) || product.IsSold || !campaign.CanPay(product.Price))
            {
                return false;
            }

            _campaignService.PayCorruption(product.Price);
            _campaignService.AddCard(product.CardModel.Code);
            product.Sell();
            _campaignService.Save();
            return true;
        }
    }
}
