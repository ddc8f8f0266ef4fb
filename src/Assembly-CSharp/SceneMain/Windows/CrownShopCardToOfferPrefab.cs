using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData;
using SceneMain.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace SceneMain.Windows {
    /// <summary>
    ///     Prefab for window with buying card shop
    /// </summary>
    public class CrownShopCardToOfferPrefab : MonoBehaviour {
        /// <summary>
        ///     Prefab of card
        /// </summary>
        [SerializeField]
        private CardPrefab _cardPrefab;
        
        /// <summary>
        ///     Container of additional prefab which won't fit in card
        /// </summary>
        [SerializeField]
        private GameObject _bottomInfoContainer;
        
        /// <summary>
        ///     Text of additional prefab which won't fit in card
        /// </summary>
        [SerializeField]
        private TMP_Text _description;
        
        /// <summary>
        ///     Text of card cost
        /// </summary>
        [SerializeField]
        private TMP_Text _cost;

        /// <summary>
        ///     Instance of shop window
        /// </summary>
        private CrownShopWindow _crownShopWindow;

        /// <summary>
        ///     Offered card to buy
        /// </summary>
        private CrownShopCardToOffer _offer;

        /// <summary>
        ///     Show card prefab
        /// </summary>
        /// <param name="offer">Card to buy who should be shown</param>
        /// <param name="crownShopWindow">Window with shop</param>
        public void Init(CrownShopCardToOffer offer, CrownShopWindow crownShopWindow) {
            // Both fields are stored first because UpdateView reads _offer and BuyCard uses the
            // window.
            _crownShopWindow = crownShopWindow;
            _offer = offer;
            _cardPrefab.Init(
                cardData: offer.CardModel,
                actionOnClick: BuyCard,
                recommendation: SelectableCard.RecommendationState.Normal, 
                showUpgradeDraft: false);
            // Gives the card its shop-specific normal and selected sizes.
            _cardPrefab.SetCustomScaleData(
                GameDataManager.Instance.UiSettings.CrownShopWindowStandartCardSize,
                GameDataManager.Instance.UiSettings.CrownShopWindowSelectCardSize);
            // Runs before the texts are set, so the cost colour is set here but the cost text only
            // below.
            UpdateView();
            _description.text = "Add card to deck";
            _cost.text = offer.CrownPrice.ToString();
        }

        /// <summary>
        ///     Update state of card buy
        /// </summary>
        /// <remarks> Block button when we have not enough crowns for buying and enable vise versa </remarks>
        public void UpdateView() {
            // An equal balance counts as affordable, e.g. 10 crowns can buy a 10-crown card.
            bool canBuy = Core.CampaignEnvironment.CampaignService.Campaign.CrownsCount >= _offer.CrownPrice;
            _cardPrefab.GrayscaleSetActive(!canBuy);
            _cost.color = canBuy ? UiConstants.Colours.White : UiConstants.Colours.RedSelectedCardText;
            
            // A sold offer hides both the card and its bottom info.
            var isSold = _offer.IsSold;
            _cardPrefab.gameObject.SetActive(!isSold);
            _bottomInfoContainer.gameObject.SetActive(!isSold);
        }

        /// <summary>
        ///     Buy card
        /// </summary>
        private void BuyCard() {
            // The window makes the purchase and refreshes every offer, so other offers can grey
            // out once crowns drop.
            _crownShopWindow.TryBuyCard(_offer);
        }
    }
}
