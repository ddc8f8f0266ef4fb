/*
 * Full-screen window that lists card prefabs in a grid and is reached through the static Instance.
 * Each public Show method collects card ids from the campaign or the active mission and passes
 * them to ShowCards, with flags for the data source, the buttons and Bravator ordering. Card
 * prefabs are pooled: PrepareCards reuses or instantiates them in order, and HideWindow
 * deactivates them all and unhooks their hover and Escape handlers. While the window is visible it
 * holds a full blocker keyed by its instance id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using TMPro;
using Core;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.UtilComponents;
using Bravator.Core.LocalizationData;

namespace SceneMain.Windows
{
	public class ShowCardsWindow : MonoBehaviour
	{
		public static ShowCardsWindow Instance { get; private set; }
	
		public bool IsVisible { get; private set; }
	
		/// <summary>
		/// Pool of instantiated cards, reused across shows; entries are only ever added.
		/// </summary>
		private readonly List<CardPrefab> _cards = new List<CardPrefab>(100);
		/// <summary>
		/// Index of the last pool entry handed out in the current fill; reset to -1 before each
		/// fill.
		/// </summary>
		private int _activeCardIndex;
	
		[SerializeField]
		private GridOverrideSortingComponent _gridComponent;
	
		[SerializeField]
		private GridLayoutGroup _grid;
	
		[SerializeField]
		private Button _returnButton;
	
		[SerializeField]
		private Button _continueButton;
	
		[SerializeField]
		private CardPrefab _cardPrefab;
	
		[SerializeField]
		private TextMeshProUGUI _titleText;
	
		public void Awake()
		{
			// Set before the window deactivates itself, so callers can reach it while it is
			// hidden.
			Instance = this;
	
			_gridComponent.Init(_grid.transform, false);
			_returnButton.onClick.AddListener(() => HideWindow());
			_continueButton.onClick.AddListener(() => HideWindow());
	
			gameObject.SetActive(false);
		}
	
		public void ShowAllCards()
		{
			var playerCards = CampaignEnvironment.CampaignService.Campaign.Cards.Keys.ToArray();
			ShowCards(playerCards, "All_cards", false, true, false, false);
		}
	
		public void ShowPlayerCards()
		{
			// Keeps only campaign cards whose data is not marked as a Bravator card.
			var playerCards = CampaignEnvironment.CampaignService.Campaign.Cards.Where(x => !x.Value.CardData.IsBravatorCard).Select(x => x.Key).ToArray();
			ShowCards(playerCards, "All_cards", false, true, false, false);
		}
	
		public void ShowBravatorCards()
		{
			// During a mission the ids come from the mission's Bravator cards; otherwise they come
			// from campaign cards marked as Bravator cards.
			var bravatorCards = MissionEnvironment.IsActive
								   ? MissionEnvironment.MissionDataManager.BravatorMissionCards.Select(x => x.Key).ToArray()
								   : (from x in CampaignEnvironment.CampaignService.Campaign.Cards where x.Value.CardData.IsBravatorCard select x.Key).ToArray();
			ShowCards(bravatorCards, "Bravator_cards", true, true, false, true);
			CursorController.Instance?.TryChangeState(CursorState.Default);
		}
	
		public void ShowBravatorPlayedCards()
		{
			var bravatorCards = MissionEnvironment.MissionDataManager.BravatorHandCards.ToArray();
			ShowCards(bravatorCards, "Bravator_cards_played", true, false, true, true);
		}
	
		public void ShowDeckCards()
		{
			var cards = MissionEnvironment.MissionDataManager.DeckCards.ToArray();
			ShowCards(cards, "Deck_cards", true, true, false, false);
		}
	
		public void ShowDiscardedCards()
		{
			var cards = MissionEnvironment.MissionDataManager.DiscardedCards.ToArray();
			ShowCards(cards, "Discarded_cards", true, true, false, false);
		}
	
		public void ShowMissionCards(HashSet<Guid> cards, string titleLocalizationKey)
		{
			ShowCards(cards.ToArray(), titleLocalizationKey, true, true, false, false);
		}
	
		/// <summary>
		/// Undoes ShowCards: releases the blocker, unhooks each pooled card's hover sorting and
		/// hides the card, then unsubscribes Escape. Removing C# event handlers that were never
		/// added has no effect, so hiding twice leaves these subscriptions balanced.
		/// </summary>
		public void HideWindow()
		{
			IsVisible = false;
			GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
	
			foreach (CardPrefab cardPrefab in _cards)
			{
				cardPrefab.OnMouseEnterEvent -= _gridComponent.SortingOn;
				cardPrefab.OnMouseExitEvent -= _gridComponent.SortingOff;
	
				cardPrefab.gameObject.SetActive(false);
			}
	
			InputController.Instance.OnEscapePressed -= OnEscapePressed;
	
			gameObject.SetActive(false);
		}
	
		/// <summary>
		/// showMissionCard selects mission data over campaign data, but only while a mission is
		/// active. isBravatorCard selects the Bravator card table and the ordering by wave.
		/// </summary>
		private void ShowCards(
			Guid[] cards,
			string titleLocalizationKey,
			bool showMissionCard,
			bool showReturnButton = true,
			bool showContinueButton = false,
			bool isBravatorCard = false)
		{
			// A second show while already visible is ignored, so the Escape and hover handlers are
			// never added twice. An empty id list shows nothing.
			if (IsVisible)
			{
				return;
			}
	
			if (cards.Length == 0)
			{
				return;
			}
	
			IsVisible = true;
			GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
	
			_titleText.text = LocalizationDataManager.Translate(titleLocalizationKey);
	
			// Paired with the unsubscription in HideWindow.
			InputController.Instance.OnEscapePressed += OnEscapePressed;
	
			PrepareCards(cards, showMissionCard, isBravatorCard);
	
			_continueButton.gameObject.SetActive(showContinueButton);
			_returnButton.gameObject.SetActive(showReturnButton);
			gameObject.SetActive(true);
		}
	
		private void OnEscapePressed(object sender, EventArgs e)
		{
			HideWindow();
		}
	
		private void PrepareCards(Guid[] cards, bool showMissionCard, bool isBravatorCard)
		{
			_activeCardIndex = -1;
			for (var i = 0; i < cards.Length; i++)
			{
				CardPrefab cardPrefab = GetCardToShow();
				// Mission tables are used only when requested and a mission is active; otherwise
				// each id must exist in the campaign's cards.
				if (showMissionCard && MissionEnvironment.IsActive)
				{
					if (isBravatorCard)
					{
						var card = MissionEnvironment.MissionDataManager.BravatorMissionCards[cards[i]];
						// Bravator cards are given the wave in which they will be played, which
						// the ordering below reads back as WaveNumber.
						int waveNumber = MissionEnvironment.BravatorDeckService.GetWaveNumberWhenCardWillBePlayed(card);
						cardPrefab.Init(card, true, null, SelectableCard.RecommendationState.Default, false, waveNumber);
					}
					else
					{
						var card = MissionEnvironment.MissionDataManager.MissionCards[cards[i]];
						cardPrefab.Init(card, true);
					}
				}
				else
				{
					var card = CampaignEnvironment.CampaignService.Campaign.Cards[cards[i]];
					cardPrefab.Init(card, null, SelectableCard.RecommendationState.Default, false, true);
				}
	
				var uiSettings = Bravator.Core.GameData.GameDataManager.Instance.UiSettings;
				cardPrefab.SetCustomScaleData(uiSettings.WindowStandartCardSize, uiSettings.WindowSelectCardSize);
	
				// Hovering brings the card forward in the grid's sorting; HideWindow removes these
				// handlers.
				cardPrefab.OnMouseEnterEvent += _gridComponent.SortingOn;
				cardPrefab.OnMouseExitEvent += _gridComponent.SortingOff;
				cardPrefab.gameObject.SetActive(true);
			}
	
			if (isBravatorCard)
			{
				// Orders every pooled card by WaveNumber, including cards left inactive from
				// earlier shows, and reassigns sibling indices so the grid lays the cards out in
				// wave order.
				var sortedCards = _cards.OrderBy(x => x.WaveNumber)
										.ToArray();
				for (var i = 0; i < sortedCards.Length; i++)
				{
					sortedCards[i].transform.SetSiblingIndex(i);
				}
			}
		}
	
		/// <summary>
		/// Hands out the next pooled card. When the index passes the end of the pool, the list
		/// indexer throws ArgumentOutOfRangeException and a new card is instantiated under the grid
		/// and added.
		/// </summary>
		private CardPrefab GetCardToShow()
		{
			_activeCardIndex++;
			try
			{
				return _cards[_activeCardIndex];
			}
			catch (ArgumentOutOfRangeException)
			{
				var cardPrefab = Instantiate(_cardPrefab, _grid.transform);
				_cards.Add(cardPrefab);
				return cardPrefab;
			}
		}
	
		/// <summary>
		/// Clears the static reference so it no longer points at a destroyed window.
		/// </summary>
		private void OnDestroy()
		{
			Instance = null;
		}
	}
}
