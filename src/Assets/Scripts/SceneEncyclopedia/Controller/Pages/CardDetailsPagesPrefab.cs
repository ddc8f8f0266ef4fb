/*
 * Shows one card and its upgrade tiers on the encyclopedia spread. Init resolves the card by code
 * and builds an ordered tier list from its UpgradeList, or from the card alone when that list is
 * null. It then marks the first entry as viewed with the progress service that matches its type,
 * fills the title and lore from that first entry, and draws the tier at _currentCardTierIndex. The
 * next and previous buttons and the tier icons change that index, which wraps at both ends, and
 * redraw the card and icons. Back and filter changes return to the card list; Back restores the
 * page the list was on.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Containers;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SceneEncyclopedia
{
	public class CardDetailsPagesPrefab : BaseEncyclopediaState, IEncyclopediaState
	{
		/// <summary>
		/// Reused across Init calls and ordered as UpgradeList. Index 0 supplies the title and lore
		/// and is the entry marked as viewed.
		/// </summary>
		private readonly List<CardModel> _selectedCardUpgradeCardModels = new List<CardModel>();

		private int _currentCardTierIndex;
		private TMP_FontAsset _initialInfoLoreFont;

		/// <summary>
		/// Created on the first Init with the free-icons transform, then reused.
		/// </summary>
		private ObjectContainer<ResearchCardTierIconPrefab> _researchCardTierPrefabsContainer;
		/// <summary>
		/// Double-page index of the card list, handed back by Back.
		/// </summary>
		private int _previousModeDoublePageIndex;

		[SerializeField]
		private ResearchCardPrefab _researchCardPrefab;
		[SerializeField]
		private ResearchCardTierIconPrefab _researchCardTierIconPrefab;
		[SerializeField]
		private Button _nextUpgradeButton;
		[SerializeField]
		private Button _previousUpgradeButton;
		[SerializeField]
		private TextMeshProUGUI _cardInfoTitleText;
		[SerializeField]
		private TextMeshProUGUI _cardInfoLoreText;
		[SerializeField]
		private TMP_FontAsset _sealedFont;
		[SerializeField]
		private GameObject _activeTierIconsContainer;
		[SerializeField]
		private Transform _freeTierIconsContainer;

		public EncyclopediaModeType Type => EncyclopediaModeType.CardDetails;

		public override EncyclopediaFilterType[] ActiveFilterTypes => null;

		public string LeftPageCountText => string.Empty;

		public string RightPageCountText => string.Empty;

		public bool ShowPageUp => false;

		public bool ShowPageDown => false;

		private void Awake()
		{
			// The listeners are added once here rather than in Init, so repeated Init calls do not
			// stack handlers.
			_nextUpgradeButton.onClick.AddListener(NextUpgradeButton_onClick);
			_previousUpgradeButton.onClick.AddListener(PreviousUpgradeButton_onClick);
		}

		public IEncyclopediaState Init(string selectedCardCode, int previousModeDoublePageIndex)
		{
			if (_researchCardTierPrefabsContainer == null)
			{
				_researchCardTierPrefabsContainer = new ObjectContainer<ResearchCardTierIconPrefab>(_freeTierIconsContainer);
			}

			// Captures the lore text's original font on the first Init, before UpdateInfoLore can
			// switch it to the sealed font, so later unsealed cards can restore it.
			if (_initialInfoLoreFont == null)
			{
				_initialInfoLoreFont = _cardInfoLoreText.font;
			}

			// Every Init starts at the first tier.
			_currentCardTierIndex = 0;
			_previousModeDoublePageIndex = previousModeDoublePageIndex;

			_selectedCardUpgradeCardModels.Clear();
			CardModel card = GlobalScope.GameDataManager.Cards.GetItem(selectedCardCode);
			// When UpgradeList is set, the list holds only the cards it names, resolved in order.
			// The selected card is added directly only when UpgradeList is null.
			if (card.UpgradeList != null)
			{
				foreach (string upgrade in card.UpgradeList)
				{
					CardModel upgradeCard = GlobalScope.GameDataManager.Cards.GetItem(upgrade);
					_selectedCardUpgradeCardModels.Add(upgradeCard);
				}
			}
			else
			{
				_selectedCardUpgradeCardModels.Add(card);
			}

			MarkAsViewed();
			UpdateView();
			UpdateCardPrefab();
			gameObject.SetActive(true);

			return this;
		}

		public void PageUp()
		{
			throw new NotSupportedException();
		}

		public void PageDown()
		{
			throw new NotSupportedException();
		}

		public void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
		{
			// Any filter change returns to the first page of the card list.
			EncyclopediaController.Instance.ChangeStateToCards(0);
		}

		public override void Back()
		{
			EncyclopediaController.Instance.ChangeStateToCards(_previousModeDoublePageIndex);
		}

		/// <summary>
		/// The service is picked in a fixed order: Artifact type, then IsBravatorCard, then
		/// Adviser, else the fraction service. A bravator card of Artifact type goes to the
		/// artifact service.
		/// </summary>
		private void MarkAsViewed()
		{
			CardModel card = _selectedCardUpgradeCardModels.First();

			if (card.CardType == CardType.Artifact)
			{
				GlobalScope.ArtifactCardsProgressService.Reveal(card.Code);
			}
			else if (card.IsBravatorCard)
			{
				GlobalScope.BravatorCardsProgressService.Reveal(card.Code);
			}
			else if (card.CardType == CardType.Adviser)
			{
				GlobalScope.AdviserCardsProgressService.Reveal(card.Code);
			}
			else
			{
				GlobalScope.FractionCardsProgressService.Reveal(card.Code);
			}
		}

		/// <summary>
		/// The title and lore always come from the first entry, whatever tier is selected. The
		/// navigation controls appear only when there is more than one entry.
		/// </summary>
		private void UpdateView()
		{
			CardModel lowestTierCard = _selectedCardUpgradeCardModels.First();
			_cardInfoTitleText.text = LocalizationDataManager.Translate(lowestTierCard.TitleTranslation);

			UpdateInfoLore(lowestTierCard);

			bool cardHasUpgrade = _selectedCardUpgradeCardModels.Count > 1;
			_nextUpgradeButton.gameObject.SetActive(cardHasUpgrade);
			_previousUpgradeButton.gameObject.SetActive(cardHasUpgrade);
			_activeTierIconsContainer.SetActive(cardHasUpgrade);
		}

		private void UpdateInfoLore(CardModel lowestTierCardModel)
		{
			bool cardIsSealed = false;
			// A missing or empty translation shows the UI settings placeholder in the sealed font.
			// Any other text uses the captured original font.
			if (!LocalizationDataManager.TryTranslate(lowestTierCardModel.LoreTranslation, out string cardLoreText)
				|| string.IsNullOrEmpty(cardLoreText))
			{
				cardLoreText = GlobalScope.GameDataManager.UiSettings.EncyclopediaEmptyLoreTextPaste;
				cardIsSealed = true;
			}

			_cardInfoLoreText.text = cardLoreText;
			_cardInfoLoreText.font = cardIsSealed ? _sealedFont : _initialInfoLoreFont;
		}

		private void UpdateTierIcons()
		{
			_researchCardTierPrefabsContainer.Clear();

			foreach (CardModel upgradeCard in _selectedCardUpgradeCardModels)
			{
				ResearchCardTierIconPrefab prefab = _researchCardTierPrefabsContainer.ActivateItem(
					() => Instantiate(_researchCardTierIconPrefab),
					_activeTierIconsContainer.transform);

				// Tiers are compared by value, not by position, so the icon whose Tier equals the
				// selected entry's Tier is highlighted.
				bool isActive = _selectedCardUpgradeCardModels[_currentCardTierIndex].Tier == upgradeCard.Tier;
				prefab.Init(upgradeCard.Tier, isActive, OnTierIconClick);
			}
		}

		private void OnTierIconClick(int tier)
		{
			// The tier comes from an icon built from this list, so a match exists. With duplicate
			// tiers the first matching index is used.
			var card = _selectedCardUpgradeCardModels.First(x => x.Tier == tier);
			_currentCardTierIndex = _selectedCardUpgradeCardModels.IndexOf(card);

			UpdateCardPrefab();
		}

		/// <summary>
		/// Runs after every index change and rebuilds the icons so the highlight follows the
		/// selection.
		/// </summary>
		private void UpdateCardPrefab()
		{
			CardModel currentCardModel = _selectedCardUpgradeCardModels[_currentCardTierIndex];
			_researchCardPrefab.Init(currentCardModel);

			UpdateTierIcons();
		}

		private void PreviousUpgradeButton_onClick()
		{
			// Wraps to the end: with 3 entries, index 0 becomes -1 and then 2.
			_currentCardTierIndex--;
			if (_currentCardTierIndex < 0)
			{
				_currentCardTierIndex = _selectedCardUpgradeCardModels.Count - 1;
			}

			UpdateCardPrefab();
		}

		private void NextUpgradeButton_onClick()
		{
			// Wraps to the start: with 3 entries, index 2 becomes 3 and then 0.
			_currentCardTierIndex++;
			if (_currentCardTierIndex >= _selectedCardUpgradeCardModels.Count)
			{
				_currentCardTierIndex = 0;
			}

			UpdateCardPrefab();
		}
	}
}
