/*
 * Shows one card cell on an encyclopedia list page. Init draws the card as sealed or unsealed
 * according to the four progress services, applies the custom scale sizes and refreshes the
 * exclamation mark. Hovering an unsealed card marks it viewed, and the controller refreshes
 * bookmarks when the mark changed. Clicking an unsealed card opens the details state with this
 * cell's page index so that Back can return to that page. Reveal and NeedsReveal are routed to the
 * service that matches the card type.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SceneEncyclopedia
{
	public class EncyclopediaCardPrefab : MonoBehaviour, IPointerEnterHandler
	{
		private CardModel _currentCardModel;
		private Vector3 _standardPriceContainerSize;
		private Vector3 _selectPriceContainerSize;
		private int _doublePageIndex;

		[SerializeField]
		private float _standardCardSize;
		[SerializeField]
		private float _selectCardSize;
		[SerializeField]
		private GameObject _exclamationMark;
		/// <summary>
		/// Public field; its Button is wired in Awake to open the details view.
		/// </summary>
		public CardPrefab CardPrefab;

		private void Awake()
		{
			CardPrefab.Button.onClick.AddListener(TryOpenCardDetails);
		}

		internal void Init(CardModel model, int doublePageIndex)
		{
			// Runs before _currentCardModel is replaced, so it reveals the card this cell showed
			// before. On the first Init the field is null and nothing is revealed.
			MarkAsViewed();

			_currentCardModel = model;
			_doublePageIndex = doublePageIndex;

			bool isSealed = model.CardIsSealed(
				GlobalScope.ArtifactCardsProgressService,
				GlobalScope.BravatorCardsProgressService,
				GlobalScope.FractionCardsProgressService,
				GlobalScope.AdviserCardsProgressService);

			CardPrefab.Init(model, null, isSealed: isSealed);
			CardPrefab.SetCustomScaleData(_standardCardSize, _selectCardSize);

			gameObject.SetActive(true);

			TryUpdateExclamationMark();
		}

		/// <summary>
		/// Reveals the card last shown before the cell is hidden.
		/// </summary>
		internal void Hide()
		{
			MarkAsViewed();

			gameObject.SetActive(false);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			// Sealed cards ignore hover; they are not revealed and keep their mark.
			bool isSealed = _currentCardModel.CardIsSealed(
				GlobalScope.ArtifactCardsProgressService,
				GlobalScope.BravatorCardsProgressService,
				GlobalScope.FractionCardsProgressService,
				GlobalScope.AdviserCardsProgressService);

			if (isSealed)
			{
				return;
			}

			MarkAsViewed();

			// Bookmarks refresh only when the mark's visibility actually changed.
			bool wasExclamationMarkEnabled = TryUpdateExclamationMark();
			if (wasExclamationMarkEnabled)
			{
				EncyclopediaController.Instance.UpdateBookmarks();
			}
		}

		private void MarkAsViewed()
		{
			if (_currentCardModel != null)
			{
				if (_currentCardModel.CardType == CardType.Artifact)
				{
					GlobalScope.ArtifactCardsProgressService.Reveal(_currentCardModel.Code);
				}
				else if (_currentCardModel.IsBravatorCard)
				{
					GlobalScope.BravatorCardsProgressService.Reveal(_currentCardModel.Code);
				}
				else if (_currentCardModel.CardType == CardType.Adviser)
				{
					GlobalScope.AdviserCardsProgressService.Reveal(_currentCardModel.Code);
				}
				else
				{
					GlobalScope.FractionCardsProgressService.Reveal(_currentCardModel.Code);
				}
			}
		}

		/// <summary>
		/// Sealed cards ignore clicks; only unsealed ones open the details state.
		/// </summary>
		private void TryOpenCardDetails()
		{
			bool hideCard = _currentCardModel.CardIsSealed(
				GlobalScope.ArtifactCardsProgressService,
				GlobalScope.BravatorCardsProgressService,
				GlobalScope.FractionCardsProgressService,
				GlobalScope.AdviserCardsProgressService);

			if (!hideCard)
			{
				EncyclopediaController.Instance.ChangeStateToCardDetails(_currentCardModel.Code, _doublePageIndex);
			}
		}

		/// <summary>
		/// Returns whether the mark was toggled, not whether a reveal is needed. For example, if
		/// the mark is already hidden and needsReveal is false, nothing changes and the method
		/// returns false.
		/// </summary>
		private bool TryUpdateExclamationMark()
		{
			bool needsReveal;
			if (_currentCardModel.CardType == CardType.Artifact)
			{
				needsReveal = GlobalScope.ArtifactCardsProgressService.NeedsReveal(_currentCardModel.Code);
			}
			else if (_currentCardModel.IsBravatorCard)
			{
				needsReveal = GlobalScope.BravatorCardsProgressService.NeedsReveal(_currentCardModel.Code);
			}
			else if (_currentCardModel.CardType == CardType.Adviser)
			{
				needsReveal = GlobalScope.AdviserCardsProgressService.NeedsReveal(_currentCardModel.Code);
			}
			else
			{
				needsReveal = GlobalScope.FractionCardsProgressService.NeedsReveal(_currentCardModel.Code);
			}

			if (_exclamationMark.activeSelf != needsReveal)
			{
				_exclamationMark.SetActive(needsReveal);
				return true;
			}

			return false;
		}
	}
}
