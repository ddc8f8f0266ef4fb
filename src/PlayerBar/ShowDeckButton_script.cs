/*
 * Base for player bar buttons that toggle a card window and show a card count. Subclasses supply
 * the count, the visibility rule and the toggle. UpdateView recomputes the view and hides the
 * whole object when there is nothing to show. Refreshes come from Start, OnEnable, the campaign
 * card callbacks and, after OnMissionStarted, the mission card and adviser events.
 */
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Windows;
using SelectMenu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace PlayerBar {
    public abstract class ShowDeckButton : CampaignMonoBehaviour, IOnCampaignCardAddedConsumer, IOnCampaignCardRemovedConsumer, IOnCampaignMissionStartedConsumer, IOnMissionCardRemovedConsumer {
        [SerializeField] Button _showPlayerCardsButton;
        [SerializeField] protected TextMeshProUGUI _cardCountText;

        public abstract void ShowHideCards();

        protected abstract int GetCardsAmount();
        protected abstract bool CanShowButton();

        void Start() {
            // The click handler is wired once here rather than in OnEnable, which Unity can call
            // many times.
            _showPlayerCardsButton.onClick.AddListener(ShowHideCards);
            UpdateView();
        }

        void OnEnable() {
            UpdateView();
        }

        public void OnMissionStarted() {
            UpdateView();
            // Registers this object for mission consumer callbacks such as OnCardRemove, then
            // subscribes to the current mission messenger's card-added and adviser-chosen events.
            Core.MissionEnvironment.MissionMessenger
                .Register(this);
            Core.MissionEnvironment.MissionMessenger.OnCardAdded += OnMissionCardAdded;
            Core.MissionEnvironment.MissionMessenger.OnAdviserChosen += AdviserChosen;
        }

        public void UpdateView() {
            var cardAmount = GetCardsAmount();
            // The button is hidden when the count is 0 or the subclass refuses, for example the
            // bravator button outside a mission. The text is only written while the button is
            // visible.
            var visible = cardAmount > 0 && CanShowButton();
            if (visible) { _cardCountText.text = cardAmount.ToString(); }
            gameObject.SetActive(visible);
        }

        public void OnCardRemoved() {
            // Subclass counts read the campaign's cards, so the view is refreshed only when a
            // campaign exists.
            if (CampaignScope.CampaignService.Campaign != null) {
                UpdateView();
            }
        }

        public void OnCardAdded() {
            if (CampaignScope.CampaignService.Campaign != null) {
                UpdateView();
            }
        }

        public void OnCardRemove() {
            UpdateView();
        }

        void OnMissionCardAdded(object sender, Bravator.Core.Domain.EventArguments.CardAddedEventArgs cardAddedEventArgs) {
            UpdateView();
        }

        void AdviserChosen(object sender, System.EventArgs e) {
            UpdateView();
        }
    }
}
