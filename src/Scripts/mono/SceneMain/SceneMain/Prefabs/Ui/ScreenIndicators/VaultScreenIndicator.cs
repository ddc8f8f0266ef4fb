/*
 * Screen indicator for a vault building that shows the vault's quest state and follows the vault's
 * fog. Init binds it to the building with the vault's id, subscribes to the quest-line state and
 * unfog events, then applies the current state and view. Deactivate removes both subscriptions and
 * destroys the object. When the quest line reaches a closed, cured or done state, the indicator
 * removes itself from the controller and raises OnUsed.
 */
using System;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui.ScreenIndicators
{
    public class VaultScreenIndicator : BaseVictimScreenIndicator, IReusablePrefab
    {
        public event EventHandler<EventArgs> OnUsed;
        
        [SerializeField] private Image _questStateIcon;
        
        private Vault _vault;
        
        public void Init(Vault vault)
        {
            var victimBuilding = MainController.Instance.BuildingController.Buildings[vault.Id];
            base.Init(victimBuilding);

            _vault = vault;
            _vault.QuestLine.OnQuestKeeperStateChanged += UpdateQuestState;
            _vault.OnUnfogged += Vault_OnVaultUnfogged;

            // Applying the current state at once can already remove the indicator if the quest is
            // finished.
            UpdateQuestState(_vault.QuestLine.State);
            UpdateView();
        }

        public override void Deactivate()
        {
            base.Deactivate();
            _vault.QuestLine.OnQuestKeeperStateChanged -= UpdateQuestState;
            _vault.OnUnfogged -= Vault_OnVaultUnfogged;
            Destroy(gameObject);
        }
        
        public void UpdateQuestState(QuestKeeperState state)
        {
            // Finished states end the indicator and set no icon.
            if (state == QuestKeeperState.Closed || state == QuestKeeperState.Cured || state == QuestKeeperState.Done)
            {
                ScreenIndicatorsController.Instance.RemoveIndicator(this);
                OnUsed.Invoke(this, EventArgs.Empty);
                return;
            }

            // Helped and Progress get the grey question icon and Ignore clears the icon. Any state
            // not listed throws.
            var icon = state switch
            {
                QuestKeeperState.Ignore => null,
                QuestKeeperState.Helped or QuestKeeperState.Progress => "QuestionGrayIcon",
                QuestKeeperState.Initial or QuestKeeperState.Available => "QuestionIcon",
                QuestKeeperState.Requested => "Lock",
                QuestKeeperState.Rejected => "Lock",
                _ => throw new Exception($"Неизвесное состояние ({state}) для отображение VaultScreenIndicator")
            };
            _questStateIcon.sprite = string.IsNullOrEmpty(icon) ? null : AssetBundleLoader.GetSprite(icon);
            _questStateIcon.enabled = _questStateIcon.sprite != null;

            // The indicator may show for the waiting states Ignore, Initial, Available, Requested
            // and Rejected. It does not show while the quest is Helped or in Progress, even though
            // those states get an icon.
            CanShowIndicator = state is QuestKeeperState.Ignore or QuestKeeperState.Initial or QuestKeeperState.Available or QuestKeeperState.Requested or QuestKeeperState.Rejected;
        }

        private void Vault_OnVaultUnfogged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void UpdateView()
        {
            Image.sprite = AssetBundleLoader.GetSprite(_vault.BuildingModel.IndicatorIconName);
            // Stays hidden while the vault is fogged; the unfog event calls this again to reveal
            // it.
            gameObject.SetActive(!_vault.IsFogged);
        }
    }
}
