/*
 * Shows the player's status icons in three groups: weather and mission statuses, perks, and items.
 * Status icons are keyed by code, item icons by item type, and perk icons sit in a list that is
 * null until a rebuild creates it. OnMissionInit clears everything and rebuilds from the mission
 * environment; messenger callbacks then add, update or remove single icons. When there is no
 * mission messenger, OnEnable shows the campaign's next-mission perks instead, and a corruption
 * value change rebuilds them. OnEnable and OnDisable take and drop the perk and status-removed
 * subscriptions together with the messenger registrations, and separator images are recomputed
 * whenever a group changes.
 */
using Bravator.Core;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;
using SceneMain.Prefabs.Ui;
using SelectMenu;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SceneMain
{
    public class StatusController : Global.EntityPrefab, IOnMissionInitConsumer, IOnMissionStatusAddedConsumer, IOnMissionStatusUpdatedConsumer, IOnMissionItemAddedConsumer, IOnMissionItemRemovedConsumer, IOnCampaignCorruptionValueUpdatedConsumer, IMissionEventConsumer<MissionPerkAddedEventArgs>, IMissionEventConsumer<MissionPerkRemovedEventArgs>, IMissionEventConsumer<MissionPerkReplacedEventArgs>
    {
        /// <summary>
        /// Null until OnMissionInit or InitCampaignPerks creates it, and set back to null by Clear;
        /// AddMissionPerk and RemoveMissionPerk do nothing while it is null.
        /// </summary>
        private List<StatusPrefab> _perkStatusPrefabs;
        /// <summary>
        /// Dictionary.Add throws on an existing key, so incoming statuses go through the lookup in
        /// AddOrUpdateStatus; direct adds only follow Clear.
        /// </summary>
        private readonly Dictionary<string, StatusPrefab> _statusPrefabs = new Dictionary<string, StatusPrefab>();
        /// <summary>
        /// One icon per item type, however many items of that type the mission holds.
        /// </summary>
        private readonly Dictionary<string, StatusPrefab> _itemStatusPrefabs = new Dictionary<string, StatusPrefab>();

        [SerializeField] private ArtifactsController _artifactsController;
        [SerializeField] private StatusPrefab _statusPrefab;
        [SerializeField] private GameObject _missionStatusesSeparatorImage;
        [SerializeField] private Transform _missionStatusesContainerTransform;
        [SerializeField] private GameObject _itemStatusesSeparatorImage;
        [SerializeField] private Transform _itemStatusesContainerTransform;

        /// <summary>
        /// Set only when OnEnable found the mission environment active, so OnDisable removes only
        /// the subscriptions that were actually taken.
        /// </summary>
        private bool _isInitialized;

        public void Register()
        {
            // Either messenger can be null, and then that registration is skipped.
            Core.MissionEnvironment.MissionMessenger?.Register(this);
            Core.CampaignEnvironment.CampaignMessenger?.Register(this);
        }

        public void OnCorruptionValueUpdated()
        {
            // InitCampaignPerks starts with Clear, so every icon group is destroyed, not only the
            // perk icons.
            InitCampaignPerks();
        }

        public void OnMissionInit()
        {
            // Clearing first keeps repeated initialisation from stacking duplicate icons; it also
            // nulls the perk list, which is created again below.
            Clear();

            var weather = Core.MissionEnvironment.MissionDataManager.Mission.Weather;
            // Weather of type None gets no icon. Other weather goes straight into the status
            // dictionary under its code, so a later status with the same code updates this icon.
            if (weather.Type != WeatherType.None)
            {
                var statusPrefab = Instantiate(_statusPrefab, _missionStatusesContainerTransform);
                _statusPrefabs.Add(weather.Code, statusPrefab);
                statusPrefab.Init(weather);
            }

            if (!string.IsNullOrEmpty(Core.MissionEnvironment.MissionDataManager.Mission.BravatorCommanderCode))
            {
                var bravatorCommanderData = GlobalScope.GameDataManager.BravatorCommanders.GetItem(Core.MissionEnvironment.MissionDataManager.Mission.BravatorCommanderCode);
                var name = LocalizationDataManager.Translate(bravatorCommanderData.TitleTranslation);
                var description = LocalizationDataManager.Translate(bravatorCommanderData.DescriptionTranslation);
                // The commander becomes a Status keyed by its code, so it shares the status
                // dictionary and the separator rule with the other statuses.
                var status = new Status(bravatorCommanderData.Code, bravatorCommanderData.MissionInfoIcon, name, description, 1, true);
                AddMissionStatus(status);
            }

            var perks = Core.MissionEnvironment.PerkService.MissionPerks;
            // The list must exist before the loop because AddMissionPerk returns early while it is
            // null; its capacity counts hidden perks too.
            _perkStatusPrefabs = new List<StatusPrefab>(perks.Count);
            foreach (var perk in perks)
            {
                if (!perk.IsHidden)
                {
                    AddMissionPerk(perk);
                }
            }

            foreach (var kvp in Core.MissionEnvironment.StatusObserver.MissionStatuses)
            {
                var status = kvp.Value;
                AddMissionStatus(status);
            }

            foreach (var itemType in Core.MissionEnvironment.ItemService.MissionItems)
            {
                // Item types are replayed through OnItemAdded, so a type listed twice updates its
                // first icon instead of adding another.
                OnItemAdded(itemType);
            }

            _artifactsController.ActivateWoodenToysCooldownProvider(Core.MissionEnvironment.MissionDataManager.WoodenToysCooldownProvider);
        }

        public void OnStatusAdded(Status status)
        {
            AddOrUpdateStatus(status);
        }

        public void OnStatusUpdated(Status status)
        {
            AddOrUpdateStatus(status);
        }

        private void AddOrUpdateStatus(Status status)
        {
            if (_statusPrefabs.TryGetValue(status.Code, out var statusPrefab))
            {
                statusPrefab.UpdateStatus(status);
            }
            else
            {
                AddMissionStatus(status);
            }
        }

        /// <summary>
        /// Subscribed in OnEnable; a code with no icon is ignored, and the separator is recomputed
        /// only when an icon was removed.
        /// </summary>
        private void OnStatusRemoved(object sender, StatusRemovedEventArgs eventArgs)
        {
            if (_statusPrefabs.TryGetValue(eventArgs.Status.Code, out var statusPrefab))
            {
                RemoveStatusPrefab(statusPrefab);
                _statusPrefabs.Remove(eventArgs.Status.Code);
                UpdateMissionStatusesSeparator();
            }
        }

        public void OnItemAdded(string itemType)
        {
            if (_itemStatusPrefabs.ContainsKey(itemType))
            {
                _itemStatusPrefabs[itemType].UpdateStatus(itemType);
            }
            else
            {
                var statusPrefab = Instantiate(_statusPrefab, _itemStatusesContainerTransform);
                _itemStatusPrefabs.Add(itemType, statusPrefab);
                statusPrefab.Init(itemType);
                UpdateItemStatusesSeparator();
            }
        }

        /// <summary>
        /// The icon stays while any item of this type remains. With two items of one type, the
        /// first removal refreshes the icon and the second destroys it.
        /// </summary>
        public void OnItemRemoved(string itemType)
        {
            if (_itemStatusPrefabs.ContainsKey(itemType))
            {
                if (Core.MissionEnvironment.ItemService.MissionItems.Any(x => x == itemType))
                {
                    _itemStatusPrefabs[itemType].UpdateStatus(itemType);
                }
                else
                {
                    RemoveStatusPrefab(_itemStatusPrefabs[itemType]);
                    _itemStatusPrefabs.Remove(itemType);
                    UpdateItemStatusesSeparator();
                }
            }
        }

        /// <summary>
        /// Drops and retakes every subscription and registration, and recomputes both separators.
        /// </summary>
        public void Reinit()
        {
            OnDisable();
            OnEnable();
        }

        private void OnEnable()
        {
            if (!_isInitialized)
            {
                // If no mission is active, the flag stays false and the next OnEnable tries again.
                if (Core.MissionEnvironment.IsActive)
                {
                    Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.PerkAdded, this);
                    Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.PerkReplaced, this);
                    Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.PerkRemoved, this);

                    Core.MissionEnvironment.MissionMessenger.OnStatusRemoved += OnStatusRemoved;

                    _isInitialized = true;
                }
            }

            // A missing mission messenger is taken to mean campaign context, so the next-mission
            // perks are shown.
            if (Core.MissionEnvironment.MissionMessenger == null)
            {
                InitCampaignPerks();
            }

            Register();

            UpdateMissionStatusesSeparator();
            UpdateItemStatusesSeparator();
        }

        private void OnDisable()
        {
            if (_isInitialized)
            {
                if (Core.MissionEnvironment.IsActive)
                {
                    Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.PerkAdded, this);
                    Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.PerkReplaced, this);
                    Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.PerkRemoved, this);

                    Core.MissionEnvironment.MissionMessenger.OnStatusRemoved -= OnStatusRemoved;

                    _isInitialized = false;
                }
            }

            // Messenger registrations are dropped even when the perk subscriptions were never
            // taken.
            ClearRegistration();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Covers objects destroyed while enabled as well; the null-conditional removals make a
            // second call harmless.
            ClearRegistration();
        }

        private void ClearRegistration()
        {
            Core.MissionEnvironment.MissionMessenger?.Remove(this);
            Core.CampaignEnvironment.CampaignMessenger?.Remove(this);
        }

        public void Consume(MissionPerkAddedEventArgs eventArgs)
        {
            AddMissionPerk(eventArgs.Perk);
        }

        public void Consume(MissionPerkRemovedEventArgs eventArgs)
        {
            RemoveMissionPerk(eventArgs.Perk);
        }

        /// <summary>
        /// Remove and add run in this order; a hidden next perk leaves only the removal.
        /// </summary>
        public void Consume(MissionPerkReplacedEventArgs eventArgs)
        {
            RemoveMissionPerk(eventArgs.CurrentPerk);
            AddMissionPerk(eventArgs.NextPerk);
        }

        private void AddMissionPerk(Perk perk)
        {
            if (_perkStatusPrefabs == null)
            {
                return;
            }

            //значки только у тех перков, зоторые отображаются в блоке "артефакты"
            //все остальные перки нужно скрывать визуально
            if (perk.IsHidden)
            {
                return;
            }

            // There is one icon per perk code; another perk with the same code stacks onto the
            // existing icon.
            var statusPrefab = _perkStatusPrefabs.FirstOrDefault(x => x.PerkCode == perk.Code);
            if (statusPrefab != null)
            {
                statusPrefab.StackPerk(perk);
            }
            else
            {
                var newPrefab = Instantiate(_statusPrefab, _missionStatusesContainerTransform);
                newPrefab.Init(perk);
                _perkStatusPrefabs.Add(newPrefab);
            }
        }

        private void RemoveMissionPerk(Perk perk)
        {
            if (_perkStatusPrefabs == null)
            {
                return;
            }

            //значки только у тех перков, зоторые отображаются
            //все остальные перки нужно скрывать визуально
            if (perk.IsHidden)
            {
                return;
            }

            // The icon for this code is taken out of the list and destroyed.
            var status = _perkStatusPrefabs.FirstOrDefault(x => x.PerkCode == perk.Code);
            if (status != null)
            {
                _perkStatusPrefabs.Remove(status);
                RemoveStatusPrefab(status);
            }
        }

        private void InitCampaignPerks()
        {
            Clear();
            var perkCodes = Core.CampaignEnvironment.CampaignService.Campaign.NextMissionPerks;
            _perkStatusPrefabs = new List<StatusPrefab>(perkCodes.Count);
            foreach (var perkCode in perkCodes)
            {
                var perkData = GameDataManager.Instance.Perks.GetItem(perkCode);
                if (!perkData.IsHidden)
                {
                    // Campaign perk icons are parented to this transform rather than the mission
                    // statuses container, and each is shown with a count of 1.
                    var perkPrefab = Instantiate(_statusPrefab, transform);
                    perkPrefab.Init(perkData.Image, LocalizationDataManager.Translate(perkData.TitleTranslation), PerkViewHelper.GetPerkFormattedDescription(perkData), 1);
                    _perkStatusPrefabs.Add(perkPrefab);
                }
            }
        }

        private void AddMissionStatus(Status status)
        {
            var statusPrefab = Instantiate(_statusPrefab, _missionStatusesContainerTransform);
            _statusPrefabs.Add(status.Code, statusPrefab);
            statusPrefab.Init(status);
            UpdateMissionStatusesSeparator();
        }

        private void UpdateMissionStatusesSeparator()
        {
            // Shown only when artifacts are active and at least one status icon exists; perk icons
            // are not counted.
            _missionStatusesSeparatorImage.SetActive(_artifactsController.HasActiveArtifacts && _statusPrefabs.Count > 0);
        }

        private void UpdateItemStatusesSeparator()
        {
            // Needs at least one item icon plus something above it. With no active artifacts, no
            // statuses and two items, the separator stays hidden.
            _itemStatusesSeparatorImage.SetActive((_artifactsController.HasActiveArtifacts || _statusPrefabs.Count > 0) && _itemStatusPrefabs.Count > 0);
        }

        private void Clear()
        {
            if (_perkStatusPrefabs != null)
            {
                foreach (var statusPrefab in _perkStatusPrefabs)
                {
                    RemoveStatusPrefab(statusPrefab);
                }

                // Nulling the list turns off perk add and remove until the next rebuild creates it
                // again.
                _perkStatusPrefabs = null;
            }

            foreach (var statusPrefab in _statusPrefabs.Values)
            {
                RemoveStatusPrefab(statusPrefab);
            }
            _statusPrefabs.Clear();

            foreach (var itemPrefab in _itemStatusPrefabs.Values)
            {
                RemoveStatusPrefab(itemPrefab);
            }
            _itemStatusPrefabs.Clear();
        }

        private static void RemoveStatusPrefab(StatusPrefab oldPrefab)
        {
            // Destroy takes effect only after the current frame, so deactivating first hides the
            // icon at once.
            oldPrefab.gameObject.SetActive(false);
            Destroy(oldPrefab.gameObject);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Releases the cooldown provider that OnMissionInit activated.
            _artifactsController.DeactivateWoodenToysCooldownProvider();
        }
    }
}
