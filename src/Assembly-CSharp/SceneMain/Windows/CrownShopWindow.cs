/*
 * Runs the crown shop screen. Show builds one offer view per offered card, cheapest first, then
 * blocks the rest of the UI and activates the window. Each player action goes to the campaign
 * service and is then followed by UpdateView: buying a card through an offer view's TryBuyCard
 * call, removing a deck card through CardSelectWindow (which calls back into GetReward), or
 * stepping corruption up or down. UpdateView re-checks every button, cost text and offer view
 * against the current crown count. While enabled, the window is registered with the campaign
 * messenger, so a finished campaign hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.Services.GameDataManager;
using Bravator.Core.LocalizationData;
using SceneMain.Containers;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils.UtilComponents;
 
namespace SceneMain.Windows
{
    public class CrownShopWindow : MonoBehaviour, ICardSelectProcessor, IOnCampaignFinishedConsumer, ICampaignConsumer,
        IConsumer
    {
        [SerializeField]
        private CrownShopCardToOfferPrefab _cardToOfferPrefab;
        
        [SerializeField]
        private Transform _cardsToOfferContainerTransform;
        
        [SerializeField]
        private Button _continueButton;
        
        [SerializeField]
        private Button _removeCardButton;
        
        [SerializeField]
        private ImagesGrayscaleComponent _removeCardGrayscaleComponent;
        
        [SerializeField]
        private TMP_Text _removeCardCostText;
        
        [SerializeField]
        private Button _increaseCorruptionButton;
        
        [SerializeField]
        private Button _reduceCorruptionButton;
        
        [SerializeField]
        private TMP_Text _changeCorruptionCostText;
        
        /// <summary>
        /// Created on the first Show and reused afterwards; later Show calls clear it instead of
        /// rebuilding it.
        /// </summary>
        private BaseObjectContainer<CrownShopCardToOfferPrefab> _cardsToOfferContainer;
        /// <summary>
        /// Assigned in Show, so Show must run before anything that reaches UpdateView.
        /// </summary>
        private List<CrownShopCardToOfferPrefab> _activeCardsToOffer;

        /// <summary>
        /// Returned as a translation key rather than display text.
        /// </summary>
        public string CardSelectActionTranslation => "RewardsWindowRemoveCardHint";

        /// <summary>
        /// Recomputed on every access, so the list reflects the deck after earlier removals.
        /// </summary>
        public SelectableCard[] CardsToSelect => GetCardsToRemove();

        public RewardCardSelectMode SelectMode => RewardCardSelectMode.SingleSelection;

        /// <summary>
        /// Always zero: skipping the card selection costs no corruption here.
        /// </summary>
        public int SkipCorruptionPrice => 0;

        /// <summary>
        /// Corruption step for one button press; the sign comes from which button was pressed.
        /// </summary>
        private const int CorruptionChangeValue = 25;
        
        /// <summary>
        /// Listeners are added once per instance here, not in Show, so reopening the shop does not
        /// stack duplicate handlers.
        /// </summary>
        private void Awake()
        {
            _continueButton.onClick.AddListener(FinishCrownShop);
            _removeCardButton.onClick.AddListener(ShowRemoveCard);
            _increaseCorruptionButton.onClick.AddListener(IncreaseCorruption);
            _reduceCorruptionButton.onClick.AddListener(ReduceCorruption);
        }

        public void OnEnable()
        {
            // Registration lasts only while the window is enabled, because OnDisable removes it;
            // OnCampaignFinished reaches only a visible shop.
            Core.CampaignEnvironment.CampaignMessenger.Register(this);
        }

        public void OnDisable()
        {
            Core.CampaignEnvironment.CampaignMessenger.Remove(this);
        }

        public void Show()
        {
            if (_cardsToOfferContainer == null)
            {
                _cardsToOfferContainer = new ObjectContainer<CrownShopCardToOfferPrefab>(_cardsToOfferContainerTransform);
            }
            else
            {
                _cardsToOfferContainer.Clear();
            }

            _activeCardsToOffer = new List<CrownShopCardToOfferPrefab>();
            // OrderBy is stable, so offers with equal prices keep the service's order.
            var offers = Core.CampaignEnvironment.CampaignService.CrownShop.OfferedCards.OrderBy(x => x.CrownPrice);
            foreach(var offer in offers)
            {
                // Instantiate is passed as a factory that the container can call to create a new
                // offer view.
                var activeScreen = _cardsToOfferContainer.ActivateItem(() => Instantiate(_cardToOfferPrefab));
                activeScreen.Init(offer, this);
                _activeCardsToOffer.Add(activeScreen);
            }

            // Runs before the window is activated, so buttons and offers first appear in their
            // correct affordable or unaffordable state.
            UpdateView();
            // The blocker is keyed by this instance's id, and Hide removes the same id.
            GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
            SceneStateController.Instance.PlayerBar.OnCrownShopOpen();
            
            gameObject.SetActive(true);
        }
        
        public void GetReward(string cardCode, Guid? campaignCardId = null)
        {
            // Removal works by campaign card id, so a card code alone cannot identify the card; in
            // that case the call logs and changes nothing.
            if (!campaignCardId.HasValue)
            {
                Debug.LogError($"CrownShopWindow: unable to process selected card. CampaignCardId is required. Card code = {cardCode}");
                return;
            }
            Core.CampaignEnvironment.CampaignService.RemoveCardFromDeckByCrownShop(campaignCardId.Value);
            UpdateView();
        }

        public void TryBuyCard(CrownShopCardToOffer offer)
        {
            // The service decides whether the purchase succeeds; on failure no view is refreshed.
            var isPurchased = Core.CampaignEnvironment.CampaignService.TryBuyCardFromCrownShop(offer);

            if (isPurchased)
            {
                UpdateView();
            }
        }

        public void Skip()
        {
        }
        
        public void PreSelectCard(string cardCode, Guid? campaignCardId = null)
        {
        }

        public void GetReward()
        {
        }

        public void OnCampaignFinished()
        {
            // Closes the shop without calling CrownShopClosedByUser, unlike FinishCrownShop.
            Hide();
        }
        
        public void Hide()
        {
            // Only the tracking list is cleared; the views stay in the container until the next
            // Show clears it.
            _activeCardsToOffer.Clear();
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
            gameObject.SetActive(false);
        }

        public void FinishCrownShop()
        {
            // The service is notified first so that the level selector and the player bar read the
            // updated campaign state.
            Core.CampaignEnvironment.CampaignService.CrownShopClosedByUser();
            SelectMenu.LevelSelector.Instance.UpdateView();
            SceneStateController.Instance.PlayerBar.OnCrownShopFinished();
            Hide();
        }

        private void ShowRemoveCard()
        {
            // Opens the selector as a child of this window, with Back but no Skip; the chosen card
            // returns through GetReward(cardCode, campaignCardId).
            CardSelectWindow.Instance.ShowWithParent(
                selectProcessor: this,
                skipButton: false,
                backButton: true,
                parentWindow: gameObject);
        }

        private void IncreaseCorruption()
        {
            ChangeCorruption(CorruptionChangeValue);
        }

        private void ReduceCorruption()
        {
            ChangeCorruption(-CorruptionChangeValue);
        }
        
        private void ChangeCorruption(int corruptionValue)
        {
            Core.CampaignEnvironment.CampaignService.ChangeCorruptionByCrownShop(corruptionValue);
            UpdateView();
        }

        private static SelectableCard[] GetCardsToRemove()
        {
            // Asks for the RemoveCard reward type, passing null for the two optional arguments.
            return RewardHelper.GetCardsToSelect(
                RewardTypeCode.RemoveCard,
                null,
                null,
                Core.CampaignEnvironment.CampaignService,
                GameDataManager.Instance);
        }
        
        private void UpdateView()
        {
            // Refreshes corruption first, then removal, then every offer view, so one crown change
            // updates all prices.
            UpdateChangeCorruptionButtons();
            UpdateRemoveCardButton();
            
            foreach (var offerView in _activeCardsToOffer)
            {
                offerView.UpdateView();
            }
        }
        
        private void UpdateChangeCorruptionButtons()
        {
            var campaignService = Core.CampaignEnvironment.CampaignService;
            var campaign = campaignService.Campaign;
            // When changing corruption is free, the cost is 0, so HasEnoughCrowns passes even with
            // zero crowns.
            var cost = campaignService.CrownShop.ChangeCorruptionIsFree
                ? 0 
                : GameDataManager.Instance.Settings.DefaultChangeCorruptionCrownsCost;
            var isEnoughCrowns = HasEnoughCrowns(cost);
            
            // Both directions need enough crowns. For example, with a max of 100, a value of 75
            // allows both increase and reduce, 100 allows only reduce, and 0 allows only increase.
            var canIncrease = isEnoughCrowns && campaign.CorruptionValue < campaign.MaxCorruptionValue;
            _increaseCorruptionButton.interactable = canIncrease;
            var canReduce = isEnoughCrowns && campaign.CorruptionValue > 0;
            _reduceCorruptionButton.interactable = canReduce;

            _changeCorruptionCostText.text = campaignService.CrownShop.ChangeCorruptionIsFree 
                ? LocalizationDataManager.Translate("FreeTranslationKey")
                : GameDataManager.Instance.Settings.DefaultChangeCorruptionCrownsCost.ToString();
            _changeCorruptionCostText.color = GetTextColor(isEnoughCrowns);
        }

        private void UpdateRemoveCardButton()
        {
            var cost = GameDataManager.Instance.Settings.RemoveCardFromDeckCrownsCost;
            var isEnoughCrowns = HasEnoughCrowns(cost);
            
            _removeCardButton.interactable = isEnoughCrowns;
            // Grayscale is turned on exactly when the player cannot afford removal, mirroring the
            // button's disabled state.
            _removeCardGrayscaleComponent.enabled = !isEnoughCrowns;
            
            _removeCardCostText.text = cost.ToString();
            _removeCardCostText.color = GetTextColor(isEnoughCrowns);
        }

        private Color GetTextColor(bool canBuy)
        {
            return canBuy ? UiConstants.Colours.White : UiConstants.Colours.RedSelectedCardText ;
        }

        private static bool HasEnoughCrowns(int cost)
        {
            // The comparison is inclusive, so having exactly the price is enough: 5 crowns can pay
            // a cost of 5.
            return Core.CampaignEnvironment.CampaignService.Campaign.CrownsCount >= cost;
        }
    }
}
