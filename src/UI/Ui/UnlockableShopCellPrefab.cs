/*
 * Shows one unlockable shop product in a cell: its lock state, corruption price, reward icon and,
 * once chosen, the card the reward applies to. Init stores the product, wires the unlock, select
 * and clear buttons for unfinished products, and builds enchant buttons when an enchant product
 * offers more than one enchant. UpdateView rebuilds the cell from the product and shop service
 * state, then asks the shop window to refresh. As a card select processor, it supplies the
 * pickable cards to the card select window and records the pick in the shop service through
 * PreSelectCard or GetReward. An enchant choice is tracked by a select observer whose selection
 * change redraws the enchanted preview card.
 */
using System;
using System.Linq;
using AutoMapper;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Events;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using Bravator.Core.Persistence.DbModels;
using SceneMain.Messengers;
using SceneMain.Prefabs.Ui;
using SceneMain.Windows;
using SceneMain.Windows.Enchant;
using SelectMenu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Object = UnityEngine.Object;

public class UnlockableShopCellPrefab : CampaignMonoBehaviour, IOnCampaignCorruptionValueUpdatedConsumer, ICardSelectProcessor
{
    /// <summary>
    /// Holds the selected enchant button; ids are EnchantCode values cast to int, both when
    /// selecting and when reading SelectedId. ResetEnchantObserver replaces it with a new instance.
    /// </summary>
    private LocalSelectObserver<int, SelectEnchantPrefab> _enchantSelectObserver = new();

    #region Ui Dependencies

    /// <summary>
    /// Created on the first Init of a multi-enchant product, with one button per enchant, and
    /// reused on later Init calls.
    /// </summary>
    private SelectEnchantPrefab[] _enchantButtonPrefabs;
    /// <summary>
    /// Preview of the target card with the enchant applied, rebuilt whenever the target card or the
    /// chosen enchant changes.
    /// </summary>
    private EnchantCard _enchantCard;
    [SerializeField] private SceneMain.Prefabs.CardPrefab _card;
    [SerializeField] private GameObject _lockContainer;
    [SerializeField] private GameObject _unlockContainer;
    [SerializeField] private GameObject _cellButtons;
    [SerializeField] private Button _unlockButton;
    [SerializeField] private Button _clearCardButton;
    [SerializeField] private Button _selectButton;
    [SerializeField] private TextMeshProUGUI _unlockButtonText;
    [SerializeField] private TextMeshProUGUI _corruptionRequiredText;
    [SerializeField] private GameObject _backGround;
    [SerializeField] private Image _productIcon;

    // EnchantButton
    [SerializeField] private Transform _enchantButtonContainer;
    [SerializeField] private SelectEnchantPrefab _enchantButtonPrefab;

    // EnchantProduct
    [SerializeField] private OneEnchantViewPrefab _oneEnchantViewPrefab;
    #endregion

    public IUnlockableProduct Product { get; private set; }

    public string CardSelectActionTranslation { get; private set; }
    public string CardSelectActionIcon { get; private set; }

    public SelectableCard[] CardsToSelect
    {
        // Campaign card rewards keep only cards that have a campaign id not in the service's
        // selected set; enchant rewards get their list from EnchantHelper for the current enchant
        // and that same set; any other reward returns the product's list unchanged.
        get
        {
            switch (Product.Reward.RewardTypeCode)
            {
                case RewardTypeCode.CampaignCard:
                case RewardTypeCode.UpgradeCampaignCard:
                case RewardTypeCode.RemoveCampaignCard:
                    var blackListCardIds = UnlockableShopService.Instance.GetSelectedProducts();

                    // Cards without a CampaignCardId are dropped here as well.
                    return Product.Reward.CardsToSelect.Where(x => x.CampaignCardId.HasValue && !blackListCardIds.Contains(x.CampaignCardId.Value)).ToArray();
                case RewardTypeCode.Enchant:
                    var bl = UnlockableShopService.Instance.GetSelectedProducts();
                    var enchantCardTemplates = EnchantHelper.GetCardsToSelect(
                        GetEnchantCode((EnchantUnlockableProduct)Product),
                        Core.CampaignEnvironment.CampaignService,
                        bl);
                    return enchantCardTemplates;
            }
            return Product.Reward.CardsToSelect;
        }
    }
    public RewardCardSelectMode SelectMode => RewardCardSelectMode.SelectFrom;
    public int SkipCorruptionPrice => 0;

    public void Init(IUnlockableProduct product)
    {
        Product = product;

        // The cell's card is drawn at half scale on both axes.
        _card.SetCustomScaleData(0.5f, 0.5f);
        
        // The reward type entry supplies both the icon shown on the cell and the action icon and
        // text read by the select window.
        var iconType = GameDataManager.Instance.RewardTypes[product.Reward.RewardTypeCode];

        CardSelectActionIcon = iconType.Image;
        CardSelectActionTranslation = iconType.ActionTranslation;

        _productIcon.sprite = AssetBundleLoader.GetSprite(iconType.Image);

        // A finished product gets no button or unlock handlers; its card is still shown by
        // UpdateView.
        if (!Product.IsFinished)
        {
            // Existing listeners are removed before adding, and OnUnlocked is unsubscribed before
            // subscribing, so calling Init again on the same cell does not stack handlers.
            _unlockButton.onClick.RemoveAllListeners();
            _unlockButton.onClick.AddListener(() =>
            {
                UnlockableShopService.Instance.Buy(Product.Id);
            });
            _selectButton.onClick.RemoveAllListeners();
            _selectButton.onClick.AddListener(OpenSelectCardWindow);
            _clearCardButton.onClick.RemoveAllListeners();
            _clearCardButton.onClick.AddListener(ClearCard);
            Product.OnUnlocked -= Product_OnUnlocked;
            Product.OnUnlocked += Product_OnUnlocked;
        }

        var rewardTypeCode = Product.Reward.RewardTypeCode;
        if (rewardTypeCode == RewardTypeCode.Enchant)
        {
            if (Product is EnchantUnlockableProduct enchantProduct)
            {
                // A single-enchant product uses the one-enchant view instead of selectable
                // buttons.
                if (enchantProduct.EnchantCount > 1)
                {
                    if (_enchantButtonPrefabs == null)
                    {
                        CreateEnchantButtons();
                    }
                }
            }
            // Returns at once for products that are not EnchantUnlockableProduct.
            InitEnchantButtons();
        }

        UpdateView();
    }
    
    private void InitCard(ICard card, UnityEngine.Events.UnityAction onClickEvent)
    {
        // The last argument marks the card as an upgrade preview only for UpgradeCampaignCard
        // rewards.
        _card.Init(card, onClickEvent, SelectableCard.RecommendationState.Class, Product.Reward.RewardTypeCode == RewardTypeCode.UpgradeCampaignCard);

        _card.gameObject.SetActive(true);
    }

    private void InitCardByCode(string cardCode, UnityEngine.Events.UnityAction onClickEvent)
    {
        CardModel card = GameDataManager.Instance.Cards.GetItem(cardCode);
        
        _card.Init(card, onClickEvent);

        _card.gameObject.SetActive(true);
    }

    private void InitCardPrefabWithUpgradeCard(ICard card)
    {
        _card.Init(new UpgradeCard(card, card.Id, GlobalScope.GameDataManager));
        _card.gameObject.SetActive(true);
    }

    public void OnCorruptionValueUpdated()
    {
        UpdatePriceColor();
    }
    /// <summary>
    /// Left empty: skipping the selection changes nothing in this cell.
    /// </summary>
    public void Skip()
    {
    }
    public void PreSelectCard(string cardCode, Guid? campaignCardId)
    {
        // Records the pick in the service first, so UpdateView reads the selected card back from
        // the product's reward.
        UnlockableShopService.Instance.CardOnProductSelected(Product.Id, cardCode, campaignCardId);
        UpdateView();
    }

    private void ClearCard()
    {
        UnlockableShopService.Instance.CardOnProductDeselected(Product.Id);
        UpdateView();
    }
    public void GetReward()
    {
    }
    /// <summary>
    /// Order matters: access is set first, then the enchant buttons may push the chosen enchant to
    /// the service, then the card preview is drawn from the reward's selection.
    /// </summary>
    public void UpdateView()
    {
        UpdateCellAccess();

        if (Product.Reward.RewardTypeCode == RewardTypeCode.Enchant)
        {
            UpdateEnchantButtons();
        }

        // Read before the preview is built; it drives the background, clear button and card
        // visibility at the end.
        var selected = Product.Reward.RewardIsSelected;
        
        // A chosen campaign card takes precedence; otherwise a chosen card code is drawn from game
        // data.
        if (Product.Reward.SelectedCampaignCardId != null)
        {
            var currentPlayerCard = Core.CampaignEnvironment.CampaignService.Campaign.Cards[Product.Reward.SelectedCampaignCardId.Value];

            if (Product.Reward.RewardTypeCode == RewardTypeCode.UpgradeCampaignCard)
            {
                InitCardPrefabWithUpgradeCard(currentPlayerCard);

                _card.SetActiveTierParticles(true);
            }
            else
            {
                InitCard(currentPlayerCard, OpenSelectCardWindow);
            }

            if (Product.Reward.RewardTypeCode == RewardTypeCode.Enchant)
            {
                // For enchant rewards this replaces the plain card drawn just above with the
                // enchanted preview.
                TryShowEnchantDraft();
                _card.EnableEnchantParticles();
            }
        }
        else if (Product.Reward.RewardIsSelected)
        {
            InitCardByCode(Product.Reward.SelectedCardCode, OpenSelectCardWindow);
        }

        _backGround.SetActive(!selected);
        _clearCardButton.gameObject.SetActive(selected);
        // Non-short-circuit OR on two bools; the card shows when the product is finished or a
        // reward is selected.
        _card.gameObject.SetActive(Product.IsFinished | selected);
        
        // Each cell refresh also refreshes the whole shop window.
        UnlockableShopWindow.Instance.UpdateView();
    }

    public void GetReward(string cardCode, Guid? campaignCardId = null)
    {
        // This path needs a campaign card id; without one it logs an error and records nothing.
        if (campaignCardId == null)
        {
            Debug.LogError($"EnchantWindow: unable to process selected card. CampaignCardId is required. Card code = {cardCode}");
            return;
        }

        UnlockableShopService.Instance.CardOnProductSelected(Product.Id, cardCode, campaignCardId);

        var campaignCard = Core.CampaignEnvironment.CampaignService.Campaign.Cards[campaignCardId.Value];

        // Built without an enchant; the UpdateView call below runs TryShowEnchantDraft, which
        // rebuilds it with the chosen enchant.
        _enchantCard = new EnchantCard(
            campaignCard.CardData.Code,
            campaignCard.Id,
            GlobalScope.GameDataManager,
            campaignCard.CampaignBorealUnitData);

        InitCard(_enchantCard, OpenSelectCardWindow);

        UpdateView();
    }

    private void UpdateCellAccess()
    {
        // Buttons are usable only when the product is available and unlocked; for example,
        // available but locked gives access false, which shows the lock container and hides the
        // cell buttons.
        var access = Product.IsAvailable && !Product.IsLocked;
        _cellButtons.SetActive(access);
        _unlockContainer.SetActive(access && !Product.Reward.RewardIsSelected);
        _lockContainer.SetActive(!access);
        _selectButton.enabled = access;

        // While inaccessible, the price with a corruption icon and the required corruption level
        // are written; the level comes from the requirement, the campaign's maximum corruption and
        // the number of defined levels.
        if (!access)
        {
            _unlockButtonText.text = $"{Product.Price} {StringExtensions.ToSpriteName(GameDataManager.Instance.UiSettings.RedCorruptionIcon)}";
            var corruptionLabel = LocalizationDataManager.Translate("RequiredCorruption");
            var corruptionLevel = CorruptionHelper.GetCorruptionLevel(Product.CorruptionRequirement, Core.CampaignEnvironment.CampaignService.Campaign.MaxCorruptionValue, GameDataManager.Instance.CorruptionLevels.Count);
            _corruptionRequiredText.text = string.Format(corruptionLabel, corruptionLevel);
        }

        UpdatePriceColor();
    }

    private void Product_OnUnlocked(object sender, EventArgs e)
    {
        UpdateView();
    }

    private void UpdatePriceColor()
    {
        // Yellow when the campaign can pay the price, red otherwise; OnCorruptionValueUpdated
        // re-runs this when corruption changes.
        _unlockButtonText.color = Core.CampaignEnvironment.CampaignService.Campaign.CanPay(Product.Price) ? Color.yellow : Color.red;
    }

    #region Enchant
    private void InitEnchantButtons()
    {
        if (!(Product is EnchantUnlockableProduct enchantProduct))
        {
            return;
        }

        var selectableEnchant = enchantProduct.EnchantCount > 1;

        if (selectableEnchant)
        {
            InitSelectableEnchantButtons(enchantProduct);
        }
        else
        {
            // A single-enchant product reads its only enchant from index 0.
            var enchant = GameDataManager.Instance.Enchants.GetItem(enchantProduct.Enchants[0]);
            _oneEnchantViewPrefab.Init(enchant);
        }

        _oneEnchantViewPrefab.gameObject.SetActive(!selectableEnchant);
    }
    private void InitSelectableEnchantButtons(EnchantUnlockableProduct enchantProduct)
    {
        // Starts with a new observer each time, so buttons are re-added and the earlier selection
        // is restored only from the product below.
        ResetEnchantObserver();

        // Runs once per created button, so Enchants needs at least as many entries as there are
        // buttons.
        for (var i = 0; i < _enchantButtonPrefabs.Length; i++)
        {
            var enchantCode = enchantProduct.Enchants[i];
            _enchantButtonPrefabs[i].Init(enchantCode);
            _enchantSelectObserver.Add(_enchantButtonPrefabs[i]);
        }

        // Restores the product's saved enchant; the observer's change event then redraws the
        // preview.
        if (enchantProduct.SelectedEnchant != EnchantCode.None)
        {
            _enchantSelectObserver.Select((int)enchantProduct.SelectedEnchant);
        }
    }

    /// <summary>
    /// Called from UpdateView and on each enchant selection change. When the chosen target card
    /// cannot take the chosen enchant, the preview shows the card with EnchantCode.None, and None
    /// is written back as the product's SelectedEnchant.
    /// </summary>
    private void TryShowEnchantDraft()
    {
        if (Product is EnchantUnlockableProduct enchantProduct)
        {
            if (Product.Reward.RewardTypeCode == RewardTypeCode.Enchant)
            {
                if (Product.Reward.SelectedCampaignCardId != null)
                {
                    var card = Core.CampaignEnvironment.CampaignService.Campaign.Cards[Product.Reward.SelectedCampaignCardId.Value];
                    var enchantCode = GetEnchantCode(enchantProduct);

                    var enchantCodeToShow = EnchantHelper.CanEnchant(card, enchantCode, out _) ? enchantCode : EnchantCode.None;

                    _enchantCard = new EnchantCard(
                        card.Code, 
                        card.Id, 
                        GlobalScope.GameDataManager,
                        card.CampaignBorealUnitData);
                    _enchantCard.SetEnchant(enchantCodeToShow);
                    InitCard(_enchantCard, null);

                    enchantProduct.SelectedEnchant = enchantCodeToShow;
                }
            }
        }
    }

    private EnchantCode GetEnchantCode(EnchantUnlockableProduct product)
    {
        if (product.EnchantCount <= 1)
        {
            return product.Enchants[0];
        }
        // With several enchants, the observer's selected id is cast back to an EnchantCode.
        return (EnchantCode)_enchantSelectObserver.SelectedId;
    }

    private void UpdateEnchantButtons()
    {
        if (Product is EnchantUnlockableProduct enchantProduct && enchantProduct.EnchantCount <= 1)
        {
            return;
        }

        foreach (var enchantPrefab in _enchantButtonPrefabs)
        {
            if (Product.Reward.SelectedCampaignCardId != null)
            {
                var enchantCode = (EnchantCode)enchantPrefab.Guid;
                var canEnchant = EnchantHelper.CanEnchant(Core.CampaignEnvironment.CampaignService.Campaign.Cards[Product.Reward.SelectedCampaignCardId.Value], enchantCode, out var reason);
                // CanEnchant is already computed, so the non-short-circuit AND only checks both
                // values; the enchant is recorded in the service only when the selected button's
                // enchant fits the chosen card.
                if (_enchantSelectObserver.SelectedId == enchantPrefab.Guid & canEnchant)
                {
                    UnlockableShopService.Instance.EnchantOnProductSelected(Product.Id, enchantCode);
                }

                // The button shows whether its enchant fits the chosen card, with the reason
                // returned by CanEnchant.
                enchantPrefab.SetRecommended(canEnchant, reason);
            }
            else
            {
                // With no target card chosen yet, every enchant button is shown as recommended.
                enchantPrefab.SetRecommended(true);
            }
        }
    }

    #endregion

    private void OpenSelectCardWindow()
    {
        // Passing null clears the card's hover state before the window opens over it.
        _card.OnPointerExit(null);
        // The select window is shown with the shop window as its parent and this cell as the
        // processor supplying cards and receiving the pick.
        CardSelectWindow.Instance.ShowWithParent(this, false, true, UnlockableShopWindow.Instance.gameObject);
    }

    private void EnchantButton_OnTrySelect(int id)
    {
        // Selecting through the observer fires TryShowEnchantDraft, and the full redraw then
        // updates the buttons and the service.
        _enchantSelectObserver.Select(id);
        UpdateView();
    }

    private void CreateEnchantButtons()
    {
        var enchantCount = (Product as EnchantUnlockableProduct).EnchantCount;

        _enchantButtonPrefabs = new SelectEnchantPrefab[enchantCount];

        for (var i = 0; i < enchantCount; i++)
        {
            var prefab = Instantiate(_enchantButtonPrefab, _enchantButtonContainer);
            prefab.Reset();
            _enchantButtonPrefabs[i] = prefab;
            _enchantButtonPrefabs[i].OnTrySelect += EnchantButton_OnTrySelect;
        }
    }

    private void ResetEnchantObserver()
    {
        // The old observer is detached and cleared before it is replaced, so its change event no
        // longer redraws the preview.
        _enchantSelectObserver.OnSelectedChanged -= TryShowEnchantDraft;
        _enchantSelectObserver.ClearSelection();
        _enchantSelectObserver = new LocalSelectObserver<int, SelectEnchantPrefab>();
        _enchantSelectObserver.OnSelectedChanged += TryShowEnchantDraft;
    }
}
