/*
 * Runs the enchanting window. The player picks an enchant from a row of generated buttons, picks a
 * card through the shared card select window, and sees that card previewed with the enchant before
 * confirming. Every hover, selection change or card change funnels into UpdateView, which
 * recomputes the recommendations, the previewed enchant, the enchant button state and the error
 * text. Show must be called with a processor first, because the processor supplies the card select
 * texts and performs the final enchant. The chosen card arrives through the GetReward overload
 * that takes a campaign card id.
 */
using System;
using System.Linq;
using Bravator.Core.Components;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Ui;
using SceneMain.Windows.Enchant;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using _Core.GameLogic.Utils;
using SceneMain.Messengers;
using Utils;
using Object = UnityEngine.Object;

namespace SceneMain.Windows
{
    public class EnchantWindow : MonoBehaviour, ICardSelectProcessor
    {
        private IEnchantProcessor _enchantProcessor;
        private EnchantCard _enchantCard;

        private SelectEnchantPrefab[] _selectEnchantPrefabs;
        /// <summary>
        /// Id of the enchant button under the mouse. While set, it takes precedence over the
        /// clicked selection in UpdateView.
        /// </summary>
        private int? _previewEnchantPrefabId;

        /// <summary>
        /// Tracks the selected enchant button by its int id. That id is cast straight to
        /// EnchantCode wherever the selection is read.
        /// </summary>
        private readonly LocalSelectObserver<int, SelectEnchantPrefab> _enchantSelectObserver = new();

        [SerializeField] private SelectEnchantPrefab _selectEnchantPrefab = null;
        [SerializeField] private Transform _enchantsContainer = null;
        [SerializeField] private CardPrefab _card = null;
        [SerializeField] private Button[] _openSelectCardWindowButtons = null;
        [SerializeField] private Button _closeButton = null;
        [SerializeField] private Button _backButton = null;
        [SerializeField] private Button _backDeselectButton = null;
        [SerializeField] private Button _enchantButton = null;
        [SerializeField] private TextMeshProUGUI _errorMessageText = null;

        /// <summary>
        /// Set to the last instance that ran Awake and never cleared.
        /// </summary>
        public static EnchantWindow Instance { get; private set; }

        public string CardSelectActionTranslation => _enchantProcessor.CardSelectActionTranslation;

        /// <summary>
        /// The cards offered depend on the currently selected enchant, so this list changes
        /// whenever the selection changes.
        /// </summary>
        public SelectableCard[] CardsToSelect
            => EnchantHelper.GetCardsToSelect((EnchantCode) _enchantSelectObserver.SelectedId,
                Core.CampaignEnvironment.CampaignService);

        public RewardCardSelectMode SelectMode => RewardCardSelectMode.ConstantSelected;

        public int SkipCorruptionPrice => 0;

        public string CardSelectActionIcon => _enchantProcessor.CardSelectActionIcon;

        /// <summary>
        /// Wires the buttons once and hides the window, so it stays inactive until Show is called.
        /// </summary>
        public void Awake()
        {
            Instance = this;

            foreach (var openSelectCardWindowButton in _openSelectCardWindowButtons)
            {
                openSelectCardWindowButton.onClick.AddListener(OpenSelectCardWindow);
            }

            _closeButton.onClick.AddListener(Close);
            _backButton.onClick.AddListener(Close);
            _enchantButton.onClick.AddListener(Enchant);
            _backDeselectButton.onClick.AddListener(ClearSelection);

            _card.SetCustomScaleData(0.8f, 0.8f);

            _enchantSelectObserver.OnSelectedChanged += EnchantSelectObserverOnOnSelectedChanged;
            
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Resets the state for each opening: it forgets the previous card, creates the enchant
        /// buttons on first use only, resets each button and clears the selection before drawing
        /// the view.
        /// </summary>
        public void Show(IEnchantProcessor enchantProcessor)
        {
            _enchantProcessor = enchantProcessor;

            _enchantCard = null;

            EnsureSelectEnchantPrefabsExist();

            foreach (var selectEnchantPrefab in _selectEnchantPrefabs)
            {
                selectEnchantPrefab.Reset();
            }

            _enchantSelectObserver.ClearSelection();

            UpdateView();

            gameObject.SetActive(true);
            // The blocker is keyed by this component's instance id, and Close removes the same
            // key.
            GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
        }

        /// <summary>
        /// Skip, both PreSelectCard overloads and the parameterless GetReward are not supported by
        /// this window; calling any of them throws NotSupportedException.
        /// </summary>
        public void Skip()
        {
            throw new NotSupportedException();
        }

        public void PreSelectCard(string cardCode, Guid? campaignCardId = null)
        {
            throw new NotSupportedException();
        }
        
        public void PreSelectCard(string cardCode)
        {
            throw new NotSupportedException();
        }

        public void GetReward()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Receives the chosen card. Without a campaign card id it logs an error and leaves the
        /// window unchanged. Otherwise the card is looked up in the campaign, wrapped as an
        /// EnchantCard for previewing and shown, and clicking the shown card reopens card
        /// selection.
        /// </summary>
        public void GetReward(string cardCode, Guid? campaignCardId = null)
        {
            if (!campaignCardId.HasValue)
            {
                Debug.LogError(
                    $"{nameof(EnchantWindow)}: unable to process selected card. CampaignCardId is required. Card code = {cardCode}");
                return;
            }

            var campaignCard = Core.CampaignEnvironment.CampaignService.Campaign.Cards[campaignCardId.Value];
            
            _enchantCard = new EnchantCard(campaignCard.CardData.Code, campaignCard.Id,
                GlobalScope.GameDataManager, campaignCard.CampaignBorealUnitData);

            _card.Init(_enchantCard, OpenSelectCardWindow,
                SelectableCard.RecommendationState.Neutral, false, false);
            UpdateView();
        }

        /// <summary>
        /// Builds the enchant buttons once per window lifetime from the enchants not excluded from
        /// rewards, skipping None. Later Show calls reuse these buttons.
        /// </summary>
        private void EnsureSelectEnchantPrefabsExist() {
            if (_selectEnchantPrefabs == null) {
                var enchants = GameDataManager.Instance.Enchants.Values
                    .Where(x => !x.ExcludeFromRewards)
                    .Select(x => x.Code)
                    .ToArray();

                var length = enchants.Length;

                _selectEnchantPrefabs = new SelectEnchantPrefab[enchants.Length - 1];
                var currentIndex = 0;

                for (var i = 0; i < length; i++) {
                    var enchantCode = (EnchantCode) enchants.GetValue(i);
                    if (enchantCode == EnchantCode.None) {
                        continue;
                    }

                    var enchantPrefab = Instantiate(_selectEnchantPrefab, _enchantsContainer);
                    enchantPrefab.Init(enchantCode);
                    _selectEnchantPrefabs[currentIndex] = enchantPrefab;

                    // Each button registers with the observer and forwards its click and hover
                    // events back to this window.
                    _enchantSelectObserver.Add(enchantPrefab);

                    enchantPrefab.OnTrySelect += SelectEnchantPrefabOnOnTrySelect;
                    enchantPrefab.OnMouseEnterEvent += SelectEnchantPrefabOnOnMouseEnterEvent;
                    enchantPrefab.OnMouseExitEvent += SelectEnchantPrefabOnOnMouseExitEvent;
                    
                    // The index advances only when a button is created, so a skipped None entry
                    // leaves no gap in the array.
                    currentIndex += 1;
                }
            }
        }

        private void SelectEnchantPrefabOnOnTrySelect(int id)
        {
            _enchantSelectObserver.Select(id);
        }

        private void SelectEnchantPrefabOnOnMouseEnterEvent(object sender, EventArgs e)
        {
            var enchantPrefab = (SelectEnchantPrefab) sender;
            // The button's Guid is an int that UpdateView casts to an enchant code.
            _previewEnchantPrefabId = enchantPrefab.Guid;
            UpdateView();
        }
        
        private void SelectEnchantPrefabOnOnMouseExitEvent(object sender, EventArgs e)
        {
            _previewEnchantPrefabId = null;
            UpdateView();
        }
        
        private void EnchantSelectObserverOnOnSelectedChanged()
        {
            UpdateView();
        }

        /// <summary>
        /// With no card chosen, every enchant is marked recommended. Otherwise each enchant is
        /// checked against the card and its error text is ignored.
        /// </summary>
        private void UpdateRecommended()
        {
            foreach (var selectEnchantPrefab in _selectEnchantPrefabs)
            {
                var recommended = true;
                if (_enchantCard != null)
                {
                    recommended = IsEnchantSuitsToCard(_enchantCard.Id, selectEnchantPrefab.Code, out var _);
                }

                selectEnchantPrefab.SetRecommended(recommended);
            }
        }

        private void ClearSelection()
        {
            _enchantSelectObserver.ClearSelection();
        }

        /// <summary>
        /// Applies the enchant only if the combination is still valid, then always closes the
        /// window, whether or not anything was applied.
        /// </summary>
        private void Enchant()
        {
            if (CanEnchant(out string _, (EnchantCode)_enchantSelectObserver.SelectedId))
            {
                _enchantProcessor.EnchantCard(_enchantCard.Id, (EnchantCode)_enchantSelectObserver.SelectedId);
            }

            Close();
        }

        private bool CanEnchant(out string errorMessage, EnchantCode enchantCode)
        {
            errorMessage = null;

            // Having no card or no enchant returns false with a null message, so no error text
            // appears in either state.
            if (_enchantCard == null || enchantCode == EnchantCode.None)
            {
                return false;
            }

            return IsEnchantSuitsToCard(_enchantCard.Id, enchantCode, out errorMessage);
        }

        /// <summary>
        /// Looks the card up in the running mission's card table when a mission is active, and
        /// otherwise in the campaign's cards. EnchantHelper then decides whether the enchant fits.
        /// </summary>
        private bool IsEnchantSuitsToCard(Guid cardId, EnchantCode enchantCode, out string errorMessage)
        {
            bool canEnchant;
            if (Core.MissionEnvironment.IsActive)
            {
                canEnchant = EnchantHelper.CanEnchant(
                    Core.MissionEnvironment.MissionDataManager.CurrentCampaignCards[cardId],
                    enchantCode, out errorMessage);
            }
            else
            {
                canEnchant = EnchantHelper.CanEnchant(Core.CampaignEnvironment.CampaignService.Campaign.Cards[cardId],
                    enchantCode, out errorMessage);
            }

            return canEnchant;
        }

        private void Close()
        {
            gameObject.SetActive(false);
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        }

        private void OpenSelectCardWindow()
        {
            CardSelectWindow.Instance.ShowWithParent(this, false, true, gameObject);
        }

        /// <summary>
        /// Recommendations are updated first. The previewed enchant is the hovered one if any,
        /// otherwise the selected one. For example, with enchant A selected and the mouse over B, B
        /// is checked and shown on the card, and leaving B reverts to A. An invalid combination
        /// clears the card's enchant and disables the button.
        /// </summary>
        private void UpdateView()
        {
            _card.gameObject.SetActive(_enchantCard != null);
            UpdateRecommended();

            var newEnchant = (EnchantCode)(_previewEnchantPrefabId ?? _enchantSelectObserver.SelectedId);
            var canEnchant = CanEnchant(out string errorMessage, newEnchant);
            if (canEnchant)
            {
                _enchantCard?.SetEnchant(newEnchant);
            }
            else
            {
                _enchantCard?.SetEnchant(EnchantCode.None);
            }

            _enchantButton.interactable = canEnchant;

            // The error text is shown only when the check produced a non-empty message.
            var hasErrorMessage = !string.IsNullOrEmpty(errorMessage);
            _errorMessageText.gameObject.SetActive(hasErrorMessage);
            if (hasErrorMessage)
            {
                _errorMessageText.text = errorMessage;
            }
        }
    }
}
