/*
 * A pooled UI row that shows an icon, a title, a description, an optional stack count and a
 * cooldown overlay. Each Init method reduces its source (dictate, weapon, potion, product,
 * commander, relic, buffs or perks) to these values and passes them to InitInner. InitInner first
 * clears any earlier cooldown tracking. While a cooldown is running, the row listens for
 * UiMissionTick messages, and Consume shrinks the overlay fill until time runs out. Product rows
 * also subscribe to their shop cell's state changes and rebuild on each change. Deactivate removes
 * both subscriptions before the instance is reused.
 */
using Bravator.Core.Common.Helpers;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Relics;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models.DescriptionBuilders.Helpers;
using Bravator.Core.LocalizationData;
using Global;
using SceneMain.Helpers;
using SceneMain.Messengers;
using SceneMain.ObjectInfos;
using TMPro;
using UnityEngine;

namespace SceneMain.Windows.ObjectInfo
{
    public class PerkInfoPrefab : ReusableEntityPrefab,
        IConsumer<UiMissionTickEventArgs, UiEvent>
    {
        [SerializeField] private UnityEngine.UI.Image _image;
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _count;
        [SerializeField] private UnityEngine.UI.Image _cooldownImageMask;

        /// <summary>
        /// Non-null while a cooldown overlay is tracked. DeactivateCooldown checks it to decide
        /// whether to unregister from tick messages.
        /// </summary>
        private ICooldownProvider _cooldownProvider;
        /// <summary>
        /// Kept so the state-change handler can rebuild the row and Deactivate can unsubscribe.
        /// </summary>
        private IBorealProductInfo _borealProductInfo;

        public void InitDictate(string dictateCode)
        {
            var dictate = GameDataManager.Instance.Dictates.GetItem(dictateCode);
            var dictateTitle = LocalizationDataManager.Translate(dictate.TitleTranslation);
            var dictateDescription = LocalizationDataManager.Translate(dictate.DescriptionTranslation);
            // The colon is appended only when the title translation is non-empty. The description
            // template is filled with the dictate's own parameters.
            InitInner(dictate.Image,
                !string.IsNullOrEmpty(dictateTitle) ? dictateTitle + ":" : string.Empty,
                string.Format(dictateDescription, DictateViewHelper.GetDictateStringFormatParameters(dictate)));
        }

        public void InitWeapon(WeaponInfo weaponInfo)
        {
            var title = !string.IsNullOrEmpty(weaponInfo.Title) ? weaponInfo.Title + ":" : string.Empty;
            InitInner(weaponInfo.Image, title, weaponInfo.Description);
        }

        public void InitPotion(PotionInfo potionInfo)
        {
            var title = !string.IsNullOrEmpty(potionInfo.Title) ? potionInfo.Title + ":" : string.Empty;
            InitInner(potionInfo.Image, title, potionInfo.Description);
        }

        /// <summary>
        /// Blocked and cooldown states gray the description. The image is grayed only when blocked;
        /// during cooldown it stays white and the mask shows progress instead. The cooldown
        /// provider is taken from the cell only in COOLDOWN state, and the `as` cast gives null
        /// when the cell doesn't implement it.
        /// </summary>
        public void InitProduct(IBorealProductInfo borealProductInfo)
        {
            _borealProductInfo = borealProductInfo;
            _borealProductInfo.ProductCell.OnStateChanged += ProductCellStateChanged;
            var title = borealProductInfo.Title;
            var description = borealProductInfo.Description;
            var cooldownProvider = borealProductInfo.ProductCell.State == ShopCellState.COOLDOWN
                ? borealProductInfo.ProductCell as ICooldownProvider
                : null;
            var descriptionColor = borealProductInfo.ProductCell.State == ShopCellState.BLOCKED ||
                                   (borealProductInfo.ProductCell.State == ShopCellState.COOLDOWN)
                ? Color.gray
                : Color.white;
            var imageColor = borealProductInfo.ProductCell.State == ShopCellState.COOLDOWN
                ? Color.white
                : descriptionColor;
            InitInner(borealProductInfo.Image, title, description, null, descriptionColor, imageColor,
                cooldownProvider);
        }

        private void ProductCellStateChanged(object sender, System.EventArgs e)
        {
            // The handler is removed before InitProduct adds it again, so a rebuild does not stack
            // subscriptions.
            _borealProductInfo.ProductCell.OnStateChanged -= ProductCellStateChanged;
            InitProduct(_borealProductInfo);
        }

        public void InitCommander(string commanderCode)
        {
            var commander = GameDataManager.Instance.Commanders.GetItem(commanderCode);
            var description = LocalizationDataManager.Translate(commander.DescriptionTranslation);
            // The "commander_empty" description is shown as translated, without format parameters.
            var formattedDescription = commander.Code != "commander_empty"
                ? string.Format(description, CommanderViewHelper.GetStringFormatParameters(commander))
                : description;
            InitInner(commander.Image, LocalizationDataManager.Translate(commander.TitleTranslation), formattedDescription);
        }

        public void InitEmptyRelic()
        {
            var description =
                LocalizationDataManager.Translate("RelicEmptyDescription");
            // Uses the "perk_empty" sprite key and leaves the title null.
            InitInner("perk_empty", null, description);
        }

        public void InitRelic(IRelic relic, bool isActive)
        {
            var image = isActive ? relic.ActiveImage : relic.InactiveImage;
            // When the title has no translation, the title is empty rather than a bare colon.
            string title = LocalizationDataManager.TryTranslate(relic.TitleTranslation, out var translatedTitle)
                ? translatedTitle + ":"
                : string.Empty;
            InitInner(image, title, RelicViewHelper.GetDescription(relic) ?? string.Empty);
        }

        /// <summary>
        /// The first code stands for the whole group, and the array length becomes the stack count.
        /// The array must not be empty.
        /// </summary>
        public void InitWithBuffs(string[] groupedBuffCodes)
        {
            var buffCode = groupedBuffCodes[0];
            var buff = GameDataManager.Instance.Buffs.GetItem(buffCode);
            var title = LocalizationDataManager.Translate(buff.TitleTranslation);
            var description = LocalizationDataManager.Translate(buff.DescriptionTranslation);
            InitInner(buff.Image, title, description, groupedBuffCodes.Length);
        }

        /// <summary>
        /// As with buffs, the first perk represents the group and perks.Length is the count.
        /// </summary>
        public void InitWithPerks(Perk[] perks)
        {
            var perk = perks[0];
            var title = LocalizationDataManager.Translate(perk.TitleTranslation);
            InitInner(perk.Image, title, PerkViewHelper.GetPerkFormattedDescription(perk), perks.Length);
        }

        private void InitInner(string image, string title, string description, int? count = null,
            Color? descriptionColor = null, Color? imageColor = null, ICooldownProvider cooldownProvider = null)
        {
            base.Init();
            var sprite = Utils.AssetBundleLoader.GetSprite(image);
            _image.sprite = sprite;
            _title.text = title;
            _description.text = description;
            bool isCountActive;
            // The count appears only above 1. For example, three grouped perks show "3", while a
            // single perk hides the counter.
            if (count != null && count > 1)
            {
                isCountActive = true;
                _count.text = count.Value.ToString();
            }
            else
            {
                isCountActive = false;
            }

            _count.gameObject.SetActive(isCountActive);
            _description.color = descriptionColor ?? Color.white;

            // Clears the previous provider, and unregisters from ticks, before the new one is
            // stored.
            DeactivateCooldown();
            _cooldownProvider = cooldownProvider;
            var isCooldownActive = _cooldownProvider != null;
            // The mask fill is the remaining fraction of the cooldown. For example, TimeLeft 3 of
            // CooldownSec 12 gives 0.25. The mask reuses the icon sprite so the fill overlays the
            // image.
            _cooldownImageMask.fillAmount =
                isCooldownActive ? _cooldownProvider.TimeLeft / _cooldownProvider.CooldownSec : 0;
            _cooldownImageMask.sprite = isCooldownActive ? sprite : null;
            _cooldownImageMask.enabled = isCooldownActive;
            // Ticks are requested only while time remains. With TimeLeft at zero, the mask is
            // enabled but not updated.
            if (isCooldownActive && _cooldownProvider.TimeLeft > 0)
            {
                UiMessenger.Instance.Register(UiEvent.UiMissionTick, this);
            }

            _image.color = imageColor ?? Color.white;
        }

        /// <summary>
        /// Called on each UiMissionTick message while registered. Once TimeLeft reaches zero or
        /// below, DeactivateCooldown drops the provider and unregisters. The mask keeps its last
        /// fill value.
        /// </summary>
        public void Consume(UiMissionTickEventArgs eventArgs)
        {
            if (_cooldownProvider.TimeLeft > 0)
            {
                _cooldownImageMask.fillAmount = _cooldownProvider.TimeLeft / _cooldownProvider.CooldownSec;
            }
            else
            {
                DeactivateCooldown();
            }
        }

        private void DeactivateCooldown()
        {
            if (_cooldownProvider != null)
            {
                _cooldownProvider = null;
                UiMessenger.Instance.Remove(UiEvent.UiMissionTick, this);
            }
        }

        /// <summary>
        /// Releases the cooldown registration and the shop cell subscription so a pooled instance
        /// holds no references to its last source.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            DeactivateCooldown();
            if (_borealProductInfo != null)
            {
                _borealProductInfo.ProductCell.OnStateChanged -= ProductCellStateChanged;
                _borealProductInfo = null;
            }
        }

        /// <summary>
        /// Sets only the image, title and description, and hides the count. It bypasses InitInner,
        /// so base.Init, the colors and the cooldown mask are left as they are.
        /// </summary>
        public void InitWithParticipantSlot(ParticipantSlotInfo participantSlotInfo)
        {
            _image.sprite = Utils.AssetBundleLoader.GetSprite(participantSlotInfo.Icon);
            _title.text = participantSlotInfo.Title;
            _description.text = participantSlotInfo.Description;
            _count.gameObject.SetActive(false);
        }
    }
}
