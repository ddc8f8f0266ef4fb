/*
 * A card slot in a card-viewer window whose layout width eases between a narrow, overlapped width
 * and a wider width when hovered. InitInner works out both widths from the UI settings and the
 * card background, starts the slot narrow and shows the card. Entering the card with the mouse
 * expands this slot; leaving it asks the viewer to shrink every card. Update moves the layout
 * element's preferred width toward the current target each frame until they match. InitInner has
 * to run before the card is hovered, because the exit handler uses the stored viewer.
 */
using System;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Extensions;

namespace SceneMain.Prefabs
{
	public abstract class BaseWindowCardPrefab : MonoBehaviour
	{
		[SerializeField] private CardPrefab _cardPrefab;
		[SerializeField] private LayoutElement _layoutElement;
		
		private WindowCardsViewerPrefab _windowCardsViewerPrefab;
		
		/// <summary>
		/// Null when no width change is in progress.
		/// </summary>
		private float? _targetPreferredWidth;
		private float _shrinkWidth;
		private float _expandWidth;
		private float _lerpSpeed;

		internal CardPrefab CardPrefab => _cardPrefab;

		private void OnEnable()
		{
			_cardPrefab.OnMouseEnterEvent += OnWindowCardPrefabMouseEnter;
			_cardPrefab.OnMouseExitEvent += OnWindowCardPrefabMouseExit;
		}

		private void OnDisable()
		{
			_cardPrefab.OnMouseEnterEvent -= OnWindowCardPrefabMouseEnter;
			_cardPrefab.OnMouseExitEvent -= OnWindowCardPrefabMouseExit;
		}

		protected virtual void Update()
		{
			LerpPreferredWidth();
		}

		internal void InitInner(WindowCardsViewerPrefab windowCardsViewerPrefab)
		{
			// The first viewer passed in is kept, and later calls do not replace it.
			if (_windowCardsViewerPrefab == null)
			{
				_windowCardsViewerPrefab = windowCardsViewerPrefab;
			}
			
			_lerpSpeed = GlobalScope.GameDataManager.UiSettings.WindowViewerCardLerpSpeed;
			var uiSettings = GameDataManager.Instance.UiSettings;
			_cardPrefab.SetCustomScaleData(uiSettings.WindowStandartCardSize, uiSettings.WindowSelectCardSize);

			float standardCardBackgroundWidth = GetStandardCardBackgroundWidth();
			// Example: a scaled background 200 wide, an overlap of 20 and extra width of 40 give a
			// shrink width of 180 and an expand width of 260.
			float shrinkWidth = standardCardBackgroundWidth - uiSettings.WindowViewerStandardCardOverlap;
			float expandWidth = standardCardBackgroundWidth + uiSettings.WindowViewerStandardCardOverlap + uiSettings.WindowViewerSelectCardExtraWidth;

			_expandWidth = expandWidth;
			_shrinkWidth = shrinkWidth;
			// Set directly, so the first layout starts narrow with no animation.
			_layoutElement.preferredWidth = shrinkWidth;
			
			_cardPrefab.gameObject.SetActive(true);
		}

		public void Shrink()
		{
			SetPreferredWidth(_shrinkWidth);
		}

		public void Expand()
		{
			SetPreferredWidth(_expandWidth);
		}

		private void SetPreferredWidth(float width)
		{
			_targetPreferredWidth = width;
		}

		private void OnWindowCardPrefabMouseEnter(object sender, EventArgs e)
		{
			Expand();
		}

		private void OnWindowCardPrefabMouseExit(object sender, EventArgs e)
		{
			// Leaving the card shrinks every card through the viewer, not only this one.
			_windowCardsViewerPrefab.ShrinkAllCards();
		}
		
		private void LerpPreferredWidth()
		{
			if (_targetPreferredWidth.HasValue)
			{
				// Mathf.SmoothStep clamps t to 0..1. With t set to speed times deltaTime, each
				// frame moves only part of the way, easing toward the target.
				float lerpAmount = _lerpSpeed * Time.deltaTime;
				float lerpedWidth = Mathf.SmoothStep(_layoutElement.preferredWidth, _targetPreferredWidth.Value, lerpAmount);

				// The target is cleared once a step no longer changes the width noticeably.
				if (Mathf.Approximately(lerpedWidth, _layoutElement.preferredWidth))
				{
					_targetPreferredWidth = null;
				}

				_layoutElement.preferredWidth = lerpedWidth;
			}
		}

		private float GetStandardCardBackgroundWidth()
		{
			// The card background width, scaled by the same standard size that InitInner applies
			// to the card.
			return _cardPrefab.BackGround.rectTransform.sizeDelta.x * GameDataManager.Instance.UiSettings.WindowStandartCardSize;
		}
	}
}
