/*
 * A status icon with a count and a one-entry tooltip, fed from a perk, a status, an item, a vault
 * or the weather. Each source-specific Init reduces its source to an image, title, description and
 * count. The shared Init applies those values and registers with the tooltip controller, and
 * OnDisable removes the registration. Later calls update the count and tooltip description in
 * place, stack or replace perks and, while a cooldown provider is attached, redraw a radial fill
 * on each mission tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Extensions;
using Global;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using GameDataManager = Bravator.Core.GameData.GameDataManager;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui
{
    public class StatusPrefab : EntityPrefab, ITooltipVictim, IConsumer<UiMissionTickEventArgs, UiEvent>, IPointerEnterHandler, IPointerExitHandler
    {
        public bool TextUpdateNeeded => false;
        public Vector3 ToolTipPositionOnScreen => Vector3.zero;
        public Vector3 ToolTipVictimPositionOnScreen => transform.position;

        public string PerkCode { get; private set; }

        public TooltipInfo[] Tooltips { get; private set; }

        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        [SerializeField] private TextMeshProUGUI _countText;
        [SerializeField] private Image _cooldownImage;
        public Image StatusIcon;
        /// <summary>
        /// Only Init(Perk) and ChangePerk create this list, so StackPerk needs one of them to have
        /// run first.
        /// </summary>
        private List<Perk> _perks;
        private ICooldownProvider _cooldownProvider;

        public void Init(Perk perk)
        {
            _perks = new List<Perk>{ perk };
            
            PerkCode = perk.Code;
            var perkName = LocalizationDataManager.Translate(perk.TitleTranslation);
            Init(perk.Image, perkName, PerkViewHelper.GetPerkFormattedDescription(perk), _perks.Count);
        }

        public void Init(Status status)
        {
            Init(status.Image, status.Title, status.Description, status.Counter);
        }

        public void Init(string itemType)
        {
            var itemModel = GameDataManager.Instance.Items.GetItem(itemType);
            Init(itemModel.Image, LocalizationDataManager.Translate(itemModel.TitleTranslation), LocalizationDataManager.Translate(itemModel.DescriptionTranslation), 1);
        }
        
        public void Init(string vaultCode, bool isHidden)
        {
            // The building model is cast to VaultModel. A hidden vault shows the fixed hidden
            // title, the hidden description and the UI settings' hidden image instead of its own.
            var vault = (VaultModel)GameDataManager.Instance.Buildings.GetItem(vaultCode);
            
            var vaultName = isHidden 
                ? LocalizationDataManager.Translate("HiddenVaultTitle") 
                : LocalizationDataManager.Translate(vault.TitleTranslation);
            
            var vaultDescription = isHidden
                ? LocalizationDataManager.Translate("HiddenVaultDescription") 
                : LocalizationDataManager.Translate(vault.DescriptionTranslation);
            
            var image = isHidden ? GameDataManager.Instance.UiSettings.InfoHiddenModImage : vault.IndicatorIconName;
            
            Init(image, vaultName, vaultDescription, 1);
        }

        public void Init(Bravator.Core.Domain.Weather weather)
        {
            var weatherInfo = WeatherViewHelper.GetWeatherInfo(weather);
            Init(weatherInfo.Image, weatherInfo.Title, weatherInfo.Description, 1);
        }

        public void Init(string image, string title, string description, int count)
        {
            InitInner(image, title, description, count);

            TooltipsWindowController.Instance.RegisterVictim(this);
        }

        private void InitInner(string image, string title, string description, int count)
        {
            // Replaced on each InitInner, so the update methods below edit entry 0 of the latest
            // array.
            Tooltips = new[] { new TooltipInfo(title, description) };
            var sprite = AssetBundleLoader.GetSprite(image);
            StatusIcon.sprite = sprite;
            UpdateCount(count);

            // The cooldown overlay reuses the icon sprite and starts empty.
            _cooldownImage.sprite = sprite;
            _cooldownImage.fillAmount = 0;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateStatus(Status status)
        {
            UpdateCount(status.Counter);
            // Only the count and description change; the title stays.
            Tooltips[0].UpdateDescription(status.Description);
        }

        public void UpdateStatus(string itemType)
        {
            // Counts matching entries in the mission's item list, so three copies of the item give
            // a count of 3.
            var itemCount = MissionEnvironment.ItemService.MissionItems.Count(x => x == itemType);
            UpdateCount(itemCount);
        }

        private void UpdateCount(int count)
        {
            // Counts of 0 or 1 show no text.
            _countText.text = count > 1 ? count.ToString() : string.Empty;
        }

        public void StackPerk(Perk perk)
        {
            _perks.Add(perk);
            UpdateCount(_perks.Count);

            if (!string.IsNullOrEmpty(perk.DescriptionTranslation))
            {
                var description = LocalizationDataManager.Translate(perk.DescriptionTranslation);
                // The translated description is a format string, filled with parameters gathered
                // from every stacked perk. A perk without a description translation changes only
                // the count.
                Tooltips[0].UpdateDescription(string.Format(description, PerkViewHelper.GetStringFormatParameters(_perks)));

            }
        }
        
        public void ChangePerk(Perk perk)
        {
            _perks = new List<Perk> { perk };
            
            PerkCode = perk.Code;
            var perkName = LocalizationDataManager.Translate(perk.TitleTranslation);
            // Uses InitInner, so it does not register with the tooltip controller again.
            InitInner(perk.Image, perkName, PerkViewHelper.GetPerkFormattedDescription(perk), _perks.Count);
        }

        public void UpdateDescription(Perk perk)
        {
            var description = LocalizationDataManager.Translate(perk.DescriptionTranslation);
            Tooltips[0].UpdateDescription(string.Format(description, PerkViewHelper.GetStringFormatParameters(perk)));
        }

        public void ActivateCooldownProvider(ICooldownProvider cooldownProvider)
        {
            _cooldownProvider = cooldownProvider;
            // Consume only draws while a provider is set.
            UiMessenger.Instance.Register<UiMissionTickEventArgs>(UiEvent.UiMissionTick, this);
        }

        public void DeactivateCooldownProvider()
        {
            _cooldownProvider = null;
            // The null-conditional skips the removal when the messenger instance is gone.
            UiMessenger.Instance?.Remove(UiEvent.UiMissionTick, this);
        }

        public void Consume(UiMissionTickEventArgs eventArgs)
        {
            if (_cooldownProvider == null)
            {
                return;
            }
            
            if (_cooldownProvider.TimeLeft > 0)
            {
                // The fill is the remaining fraction of the cooldown; 3 of 10 seconds left gives
                // 0.3.
                _cooldownImage.fillAmount = _cooldownProvider.TimeLeft / _cooldownProvider.CooldownSec;
                return;
            }

            // Cleared once the time runs out. The tick subscription stays until
            // DeactivateCooldownProvider is called.
            _cooldownImage.fillAmount = 0;
        }
        
        private void OnDisable()
        {
            TooltipsWindowController.Instance.DeleteVictim(this);
        }
    }
}
