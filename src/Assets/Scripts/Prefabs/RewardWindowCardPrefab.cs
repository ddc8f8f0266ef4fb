/*
 * Shows one reward as a card in a reward window: first a card back that grows on hover, then the
 * card face once a card is chosen. Init builds the back's scaler from the UI settings and calls
 * SetRewardAction. SetRewardAction wires the button to open CardSelectWindow, or EnchantWindow for
 * Alchemy rewards, and shows the chosen card at once if the reward already has one. The pointer
 * handlers forward to the card face and set the scaler's target, and the shared viewer shrinks all
 * cards. Update moves the back's scale toward that target each frame.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using static Bravator.Core.Domain.SelectableCard;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Utils;
using SceneMain.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SceneMain.Prefabs {
    public class RewardWindowCardPrefab : BaseWindowCardPrefab, IPointerEnterHandler, IPointerExitHandler {
        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _cardBack;

        [SerializeField]
        private Image _cardCross;

        public IReward Reward { get; private set; }
        public bool CardIsSelected { get; private set; }

        private WindowCardsViewerPrefab _windowCardsViewer;
        private LerpTransformScaler _lerpTransformScaler;

        protected override void Update() {
            base.Update();
            // Null-conditional because Update can run before Init has created the scaler.
            _lerpTransformScaler?.LerpTransformScale(Time.deltaTime);
        }

        public void Init(WindowCardsViewerPrefab windowCardsViewer, IReward reward, GameObject parentWindow, List<RewardWindowCardPrefab> rewardButtons) {
            _windowCardsViewer = windowCardsViewer;
            
            UiSettings uiSettings    = GlobalScope.GameDataManager.UiSettings;
            float      standardSize  = uiSettings.WindowStandartCardSize;
            float      selectedSize  = uiSettings.WindowSelectCardSize;
            float      lerpSpeed     = uiSettings.WindowCardScaleLerpSpeed;
            // Scales the card back between the standard and selected sizes at the configured lerp
            // speed.
            _lerpTransformScaler = new LerpTransformScaler(_cardBack.transform, standardSize, selectedSize, lerpSpeed);

            InitInner(windowCardsViewer);
            
            SetRewardAction(reward, parentWindow, rewardButtons);
        }

        public void ShowSelectedReward() {
            CardIsSelected = true;
            
            // A campaign card id takes priority; the card code from game data is used only when no
            // id is set.
            if (Reward.SelectedCampaignCardId.HasValue) {
                CampaignCard campaignCard = Core.CampaignEnvironment.CampaignService.Campaign.Cards[Reward.SelectedCampaignCardId.Value];
                CardPrefab.Init(campaignCard);
            } else {
                CardModel cardModel = GameDataManager.Instance.Cards.GetItem(Reward.SelectedCardCode);
                CardPrefab.Init(cardModel);
            }
            CardPrefab.gameObject.SetActive(true);
            _cardBack.gameObject.SetActive(false);

            // The cross shows only on Alchemy rewards and is hidden for all others.
            _cardCross.gameObject.SetActive(Reward.RewardTypeCode == RewardTypeCode.Alchemy);
            ResetScaleAndShrink();
        }

        public void OnPointerEnter(PointerEventData eventData) {
            Expand();
            CardPrefab.OnPointerEnter(eventData);
            // Expand runs before the face's own hover handling, and the back's scaler is aimed at
            // the selected size.
            _lerpTransformScaler.SetSelectTargetScale();
        }

        public void OnPointerExit(PointerEventData eventData) {
            CardPrefab.OnPointerExit(eventData);
            // Leaving any one card shrinks every card through the shared viewer, not just this
            // one.
            _windowCardsViewer.ShrinkAllCards();
            _lerpTransformScaler.SetStandardTargetScale();
        }

        private void SetRewardAction(IReward reward, GameObject parentWindow, List<RewardWindowCardPrefab> rewardButtons) {
            Reward = reward;
            string backImageCode = RewardHelper.GetCardBackImageCode(reward, GlobalScope.GameDataManager);
            _cardBack.sprite = AssetBundleLoader.GetSprite(backImageCode);

            // Nine reward types share the card-select action and Alchemy opens the enchant window;
            // any other type throws, so each new reward type needs a case here.
            switch (reward.RewardTypeCode) {
                case RewardTypeCode.Gold:
                case RewardTypeCode.Mana:
                case RewardTypeCode.Bones:
                case RewardTypeCode.Card:
                case RewardTypeCode.RevealMap:
                case RewardTypeCode.BuyHero:
                case RewardTypeCode.CampaignCard:
                case RewardTypeCode.RemoveCard:
                case RewardTypeCode.SelectCardOpportunity: {
                    _button.onClick.AddListener(() => ShowReward(reward, parentWindow, rewardButtons));
                    break;
                }
                case RewardTypeCode.Alchemy: {
                    _button.onClick.AddListener(() => ShowEnchantWindow(reward));
                    break;
                }
                default: {
                    throw new ArgumentOutOfRangeException($"Reward type {reward.RewardTypeCode} has no predefined action!");
                }
            }
            
            // The face starts hidden and appears once a card code is selected, which may already
            // be true when the window opens.
            CardPrefab.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(reward.SelectedCardCode)) {
                ShowSelectedReward();
            }
        }

        private void ShowReward(IReward reward, GameObject parentWindow, List<RewardWindowCardPrefab> rewardButtons) {
            SceneMain.Windows.CardSelectWindow.Instance.ShowReward(
                reward,
                false,
                true,
                parentWindow,
                rewardButtons,
                true);
            ResetScaleAndShrink();
        }

        private void ShowEnchantWindow(IReward reward) {
            SceneMain.Windows.EnchantWindow.Instance.Show(reward);
            ResetScaleAndShrink();
        }

        /// <summary>
        /// Called after a window opens or a chosen card is shown, so the card and the viewer leave
        /// their hover sizes.
        /// </summary>
        private void ResetScaleAndShrink() {
            CardPrefab.SetStandardScale();
            _windowCardsViewer.ShrinkAllCards();
            _lerpTransformScaler.SetStandardScale();
        }

    } // RewardWindowCardPrefab
}
