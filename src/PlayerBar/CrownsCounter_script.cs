/*
 * Shows the campaign's crowns count on a button and forwards clicks to the PlayerBarController
 * found among its parents. The text refreshes when the component is enabled, and on each
 * OnCrownsCountChanged from the campaign messenger while it is enabled.
 */
using System;
using Core;
using Bravator.Core.GameData.Queries.Results;
using SelectMenu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace PlayerBar {
    [RequireComponent(typeof(Button))]
    public class CrownsCounter : CampaignMonoBehaviour {
        [SerializeField] TMP_Text _crownsCountText = default;
        Button _button;
        public Button Button {
            get {
                // Looked up on first access and then cached; RequireComponent keeps a Button on
                // the same object.
                if (_button == null) {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }
        PlayerBarController _playerBarController = default;
        public override void Awake() {
            base.Awake();
            Button.onClick.AddListener(OnButtonClick);
            // Passing true also finds a controller on an inactive parent.
            _playerBarController = GetComponentInParent<PlayerBarController>(true);
        }
        void OnButtonClick() {
            _playerBarController.OnCrownsCounterClick();
        }
        private void OnEnable() {
            UpdateView();
            CampaignEnvironment.CampaignMessenger.OnCrownsCountChanged += CrownsCountChanged;
        }
        private void OnDisable() {
            // The messenger can be null by the time the component is disabled, so unsubscribing is
            // skipped then.
            if (CampaignEnvironment.CampaignMessenger != null) {
                CampaignEnvironment.CampaignMessenger.OnCrownsCountChanged -= CrownsCountChanged;
            }
        }
        void CrownsCountChanged(object sender, EventArgs e) {
            UpdateView();
        }
        private void UpdateView() {
            var crownsCount = CampaignEnvironment.CampaignService.Campaign.CrownsCount;
            _crownsCountText.text = crownsCount.ToString();
        }

    }
}
