/*
 * Shows one shop product as a card with its price or a sold sign, and buys it when the card is
 * selected and affordable. Init must run first because the other methods read the stored product.
 * ShopWindow calls UpdateOnSold on every card after any sale, keeping price colours and sold state
 * current.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs;
using TMPro;
using UnityEngine;

namespace SelectMenu.Prefabs
{
    public class ShopCardPrefab : MonoBehaviour
    {
        private Product _product;
        [SerializeField] private TextMeshProUGUI _priceText;
        [SerializeField] private GameObject _priceContainer;
        [SerializeField] private GameObject _isSoldSign;
        [SerializeField] private CardPrefab _cardPrefab;

        public void Init(Product product)
        {
            _product = product;
            _cardPrefab.Init(product.CardModel, OnCardSelected, default, false, false, false, true);
            _cardPrefab.SetCustomScaleData(0.5f, 0.5f);
            _priceText.text = product.Price.ToString();
            UpdateOnSold();
        }

        public void UpdateOnSold()
        {
            // Red when the campaign can pay the price, grey otherwise.
            _priceText.color = Core.CampaignEnvironment.CampaignService.Campaign.CanPay(_product.Price) ? Color.red : Color.grey;
            _priceContainer.SetActive(!_product.IsSold);
            _isSoldSign.SetActive(_product.IsSold);
        }

        private void OnCardSelected()
        {
            // The display is not changed here; ShopWindow refreshes the cards when a product's
            // OnSold fires.
            if (Core.CampaignEnvironment.CampaignService.Campaign.CanPay(_product.Price))
            {
                Core.CampaignEnvironment.ShopService.Buy(_product.Id);
            }
        }
    }
}
