/*
 * Shows a details window for whatever IObjectInfo is passed to Open: title, element, experience
 * bar, description, perk-style groups and attribute stats. Open stores the object, rebuilds every
 * section through UpdateView, shows the window and registers a UI-pause blocker under the window's
 * instance id. Close hides the window, releases the perk rows and groups, and removes that
 * blocker. Every section reads only from _currentInfoObject, so it must be set before UpdateView
 * runs. Rows come from three containers built in Awake (perk rows, perk group headers, attribute
 * rows), and sections with nothing to show are hidden or not created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Enums;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Relics;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Containers;
using SceneMain.Managers;
using SceneMain.Messengers;
using SceneMain.ObjectInfos;
using SceneMain.Windows.ObjectInfo;
using TMPro;
using UnityEngine;

namespace SceneMain.Windows
{
    public class ObjectInfoWindow : BaseInfoWindow
    {
        /// <summary>
        /// Set in Awake, so if several of these windows exist, the last one to awake is the one
        /// reachable here.
        /// </summary>
        public static ObjectInfoWindow Instance { get; private set; }

        [Header("Perks")]
        [SerializeField] PerkInfoPrefab _perkInfoPrefab;
        [SerializeField] PerkGroupInfoPrefab _perkGroupInfoPrefab;
        [SerializeField] Transform _perkGroupsContainer;

        [Header("Info")]
        [SerializeField] TextMeshProUGUI _title;
        [SerializeField] TextMeshProUGUI _description;
        [SerializeField] AttributeTitleValuePairPrefab _attributeInfoPrefab;
        [SerializeField] ExperienceBarPrefab _experienceBar;
        [SerializeField] GameObject _otherStatsContainer;
        [SerializeField] GameObject _defenceStatsContainer;
        [SerializeField] GameObject _attackStatsContainer;
        [SerializeField] GameObject _otherAttributesContainer;
        [SerializeField] GameObject _defenceAttributesContainer;
        [SerializeField] GameObject _attackAttributesContainer;

        /// <summary>
        /// The object being shown; set by Open and read by every Update method.
        /// </summary>
        IObjectInfo _currentInfoObject;
        ReusableEntityPrefabContainer<PerkInfoPrefab> _perkInfoPrefabsContainer;
        ObjectContainer<PerkGroupInfoPrefab> _perkInfoGroupPrefabsContainer;
        ObjectContainer<AttributeTitleValuePairPrefab> _attributeInfoPrefabsContainer;
        /// <summary>
        /// Every perk row handed out by GetPerkInfoPrefab, whatever group it sits under, so
        /// ClearPerkInfo can deactivate them all in one pass.
        /// </summary>
        List<PerkInfoPrefab> _activePerkInfoPrefabs;

        void Awake()
        {
            Instance = this;

            // Starts hidden; only Open makes the window visible.
            gameObject.SetActive(false);

            var windowTransform = transform;
            // Only the perk-row container gets a factory at construction; all three are built with
            // the window transform.
            _perkInfoPrefabsContainer = new(() => Instantiate(_perkInfoPrefab), windowTransform);
            _perkInfoGroupPrefabsContainer = new(windowTransform);
            _attributeInfoPrefabsContainer = new(windowTransform);
            _activePerkInfoPrefabs = new();
        }

        public void Open(IObjectInfo infoObject)
        {
            _currentInfoObject = infoObject;
            // The view is filled while the window is still inactive, so it becomes visible already
            // showing the new object.
            UpdateView();
            gameObject.SetActive(true);

            // Registers a blocker keyed by this window's instance id with the UiPause state; Close
            // removes it by the same id. Nothing is registered when the observer instance is null.
            GlobalBlockerObserver.Instance?.AddBlocker(GetInstanceID(), GameTimeState.UiPause, false, true);
        }

        public void Close()
        {
            // While IsDisposing is set, Close changes nothing, leaving visibility, rows and the
            // blocker as they are.
            if (IsDisposing)
                return;

            gameObject.SetActive(false);

            // Perk rows and groups are released here, not at the start of UpdateView, so each Open
            // relies on the previous one having been followed by Close.
            ClearPerkInfo();

            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        }

        void UpdateView()
        {
            _title.text = _currentInfoObject.Title;

            UpdateElementView(_currentInfoObject.ElementInfo);
            UpdateExperience();
            UpdateDescription();
            UpdatePerks();
            UpdateStats();
        }

        void UpdateExperience()
        {
            // The nullable experience is read only when present; otherwise the bar is hidden and
            // keeps whatever it showed before.
            if (_currentInfoObject.BorealUnitExperience != null)
                _experienceBar.ShowBorealExperience(_currentInfoObject.BorealUnitExperience.Value);

            _experienceBar.gameObject.SetActive(_currentInfoObject.BorealUnitExperience != null);
        }

        void UpdateDescription()
        {
            var stringBuilder = new StringBuilder();

            // A null Description leaves the builder empty; a non-null one, even an empty string,
            // adds a line break, so the text object is shown.
            if (_currentInfoObject.Description != null)
                stringBuilder.AppendLine(_currentInfoObject.Description);

            var hasAnyInfo = stringBuilder.Length > 0;
            if (hasAnyInfo)
                _description.text = stringBuilder.ToString();

            _description.gameObject.SetActive(hasAnyInfo);
        }

        void UpdateStats()
        {
            // Attribute rows are cleared on every rebuild, unlike perk rows, which only Close
            // clears.
            _attributeInfoPrefabsContainer.Clear();

            // Per-section row counts; each one decides whether that section's outer container is
            // shown.
            var countDef = 0;
            var countAtk = 0;
            var countOther = 0;

            if (_currentInfoObject.Entity != null)
            {
                // Attributes come from the global game data sorted by SortOrder, so rows follow
                // that order within each section.
                foreach (var attributeModel in GameDataManager.Instance.Attributes.Values.OrderBy(x => x.SortOrder))
                {
                    // Attributes in group None never get a row.
                    if (attributeModel.Group == AttributeGroupCode.None)
                        continue;

                    // An attribute whose entity value is default is skipped unless its model sets
                    // ShowDefault.
                    if (!attributeModel.ShowDefault && _currentInfoObject.Entity.IsValueDefault(attributeModel.Code))
                        continue;

                    switch (attributeModel.Group)
                    {
                        case AttributeGroupCode.Defence:
                            AddAttributeInfo(attributeModel, _currentInfoObject, _defenceAttributesContainer);
                            countDef++;
                            break;
                        case AttributeGroupCode.Attack:
                            AddAttributeInfo(attributeModel, _currentInfoObject, _attackAttributesContainer);
                            countAtk++;
                            break;
                        case AttributeGroupCode.Other:
                            AddAttributeInfo(attributeModel, _currentInfoObject, _otherAttributesContainer);
                            countOther++;
                            break;
                    }
                }
            }

            // Example: two non-default defence attributes and no attack ones give countDef 2 and
            // countAtk 0, so only the defence section is shown.
            _defenceStatsContainer.SetActive(countDef > 0);
            _attackStatsContainer.SetActive(countAtk > 0);
            
            // True only when OtherStats is non-null and has at least one entry.
            var hasOtherStats = _currentInfoObject.OtherStats is { Length: > 0 };
            
            // Either source opens this section, so it still shows without an Entity when
            // OtherStats has entries.
            _otherStatsContainer.SetActive(countOther > 0 || hasOtherStats);
            if (hasOtherStats)
            {
                // Each extra stat tuple becomes its own row in the other-attributes container,
                // next to any attribute rows placed there.
                foreach (var tuple in _currentInfoObject.OtherStats)
                {
                    _attributeInfoPrefabsContainer
                        .ActivateItem(() => Instantiate(_attributeInfoPrefab), _otherAttributesContainer.transform)
                        .Init(tuple);
                }
            }
        }

        /// <summary>
        /// Takes an attribute row under the given section container and fills it from the shown
        /// entity and the attribute model.
        /// </summary>
        void AddAttributeInfo(AttributeModel attributeModel, IObjectInfo objectInfo, GameObject statsContainer)
        {
            _attributeInfoPrefabsContainer
                .ActivateItem(() => Instantiate(_attributeInfoPrefab), statsContainer.transform)
                .Init(objectInfo.Entity, attributeModel);
        }

        /// <summary>
        /// Builds perk groups in a fixed order: weapon, potions, dictate, commander, relics,
        /// products, participants, then circle, rune, aura and mission perks. The first seven
        /// appear only when their source data is present or flagged; the last four only when they
        /// end up with entries. Perks is enumerated unconditionally below, so it must not be null.
        /// </summary>
        void UpdatePerks()
        {
            if (_currentInfoObject.WeaponInfo != null)
            {
                var group = _perkInfoGroupPrefabsContainer.ActivateItem(
                    () => Instantiate(_perkGroupInfoPrefab), _perkGroupsContainer);
                group.Init("WeaponTitle");
                
                // The weapon itself is the group's first row, followed by its WeaponRune perks,
                // one row per perk Id.
                var weaponPerkInfoPrefab = GetPerkInfoPrefab(group.transform);
                weaponPerkInfoPrefab.InitWeapon(_currentInfoObject.WeaponInfo);

                var allPerks = _currentInfoObject.Perks
                    .Where(x => x.PerkCategory == PerkCategory.WeaponRune)
                    .ToArray();

                FillContainerWithPerks(allPerks, group);
            }


            // IsNullOrEmpty covers both a missing list and an empty one; each potion gets its own
            // row.
            if (!_currentInfoObject.PotionInfos.IsNullOrEmpty())
            {
                var group = _perkInfoGroupPrefabsContainer.ActivateItem(
                    () => Instantiate(_perkGroupInfoPrefab), _perkGroupsContainer);
                group.Init("PotionTitle");

                foreach (var potion in _currentInfoObject.PotionInfos)
                {
                    var potionPerkInfoPrefab = GetPerkInfoPrefab(group.transform);
                    potionPerkInfoPrefab.InitPotion(potion);
                }
            }

            // The dictate group appears whenever the dictate can be changed, even with no dictate
            // set, in which case the dictate_empty key fills the row.
            if (_currentInfoObject.CanChangeDictate)
            {
                var group = _perkInfoGroupPrefabsContainer.ActivateItem(
                    () => Instantiate(_perkGroupInfoPrefab), _perkGroupsContainer);
                group.Init("DictateTitle");
                
                var dictatePrefab = GetPerkInfoPrefab(group.transform);
                if (!string.IsNullOrEmpty(_currentInfoObject.DictateCode))
                {
                    dictatePrefab.InitDictate(_currentInfoObject.DictateCode);
                }
                else
                {
                    dictatePrefab.InitDictate("dictate_empty");
                }
            }

            // Same pattern as the dictate group: a null or empty CommanderCode falls back to
            // commander_empty.
            if (_currentInfoObject.CanChangeCommander)
            {
                var group = _perkInfoGroupPrefabsContainer.ActivateItem(
                    () => Instantiate(_perkGroupInfoPrefab), _perkGroupsContainer);
                group.Init("CommanderTitle");

                var commanderPrefab = GetPerkInfoPrefab(group.transform);
                
                var noCommander = string.IsNullOrEmpty(_currentInfoObject.CommanderCode);
                commanderPrefab.InitCommander(noCommander ? "commander_empty" : _currentInfoObject.CommanderCode);
            }
            
            if (_currentInfoObject.CircleInfo != null)
            {
                // Every relic slot gets a row, including empty ones, so the row count equals the
                // slot count.
                var relicsGroup = CreatePerkGroupContainer(titleTranslationKey: "RelicsTitle");
                foreach (var slot in _currentInfoObject.CircleInfo.RelicSlots)
                {
                    var relicPrefab = GetPerkInfoPrefab(relicsGroup.transform);
                    if (slot.Relic == null)
                        relicPrefab.InitEmptyRelic();
                    else 
                        relicPrefab.InitRelic(slot.Relic, slot.IsActive);
                }
            }

            // A null or empty product list creates no group.
            if (_currentInfoObject.BorealProductInfos is { Count: > 0 })
            {
                var group = _perkInfoGroupPrefabsContainer.ActivateItem(
                    () => Instantiate(_perkGroupInfoPrefab), _perkGroupsContainer);
                group.Init("ProductTitle");

                foreach (var product in _currentInfoObject.BorealProductInfos)
                {
                    var productInfoPrefab = GetPerkInfoPrefab(group.transform);
                    productInfoPrefab.InitProduct(product);
                }
            }

            if (_currentInfoObject.ParticipantSlotInfos is { Count: > 0 })
            {
                var participantsGroup = CreatePerkGroupContainer(titleTranslationKey: "ParticipantsTitle");
                foreach (var participantInfo in _currentInfoObject.ParticipantSlotInfos)
                {
                    var participantInfoPrefab = GetPerkInfoPrefab(participantsGroup.transform);
                    participantInfoPrefab.InitWithParticipantSlot(participantInfo);
                }
            }


            // The remaining groups are filtered from Perks by category, and UpdatePerksGroup
            // returns early on an empty array, so empty categories add no group.
            var circlePerks = _currentInfoObject.Perks
                .Where(x => x.PerkCategory == PerkCategory.Circle)
                .ToArray();
            UpdatePerksGroup(circlePerks, "CirclePerksTitle");

            var runePerks = _currentInfoObject.Perks
                .Where(x => x.PerkCategory == PerkCategory.Rune)
                .ToArray();
            UpdatePerksGroup(runePerks, "RuneEffectsTitle");

            // Dictate, commander and potion perks share a single aura group together with the area
            // buffs.
            var dictatePerks = _currentInfoObject.Perks
                .Where(x => x.PerkCategory
                    is PerkCategory.Dictate
                    or PerkCategory.Commander
                    or PerkCategory.Potion)
                .ToArray();
            // A null AreaBuffCodes becomes an empty array so UpdateAreaEffectGroup can test its
            // Length.
            var areaBuffCodes = _currentInfoObject.AreaBuffCodes ?? Array.Empty<string>();
            UpdateAreaEffectGroup(dictatePerks, areaBuffCodes, "AuraEffectsTitle");

            var missionPerks = _currentInfoObject.Perks
                .Where(x => x.PerkCategory == PerkCategory.Mission)
                .ToArray();
            UpdatePerksGroup(missionPerks, "MissionEffectsTitle");
        }

        /// <summary>
        /// Activates a perk row under the given group transform and records it; every perk row in
        /// this class goes through here, which is what lets ClearPerkInfo reach them all.
        /// </summary>
        PerkInfoPrefab GetPerkInfoPrefab(Transform container)
        {
            var perkPrefab = _perkInfoPrefabsContainer.ActivateItem(
                () => Instantiate(_perkInfoPrefab), container);
            _activePerkInfoPrefabs.Add(perkPrefab);

            return perkPrefab;
        }

        /// <summary>
        /// Deactivates every recorded perk row, forgets them, then clears the group container so
        /// the next Open starts from no groups.
        /// </summary>
        void ClearPerkInfo()
        {
            foreach (var perk in _activePerkInfoPrefabs)
                perk.Deactivate();

            _activePerkInfoPrefabs.Clear();
            _perkInfoGroupPrefabsContainer.Clear();
        }

        void UpdatePerksGroup(Perk[] allPerks, string titleTranslationKey)
        {
            if (allPerks.Length == 0)
                return;

            var group = CreatePerkGroupContainer(titleTranslationKey);

            FillContainerWithPerks(allPerks, group);
        }

        /// <summary>
        /// Creates the group when either perks or buff codes are present, with perk rows before
        /// buff rows. Example: no perks and buff codes [a] still give the group, holding one buff
        /// row.
        /// </summary>
        void UpdateAreaEffectGroup(Perk[] allPerks, string[] areaBuffCodes, string titleTranslationKey)
        {
            if (allPerks.Length == 0 && areaBuffCodes.Length == 0)
                return;

            var group = CreatePerkGroupContainer(titleTranslationKey);

            if (allPerks.Length != 0)
                FillContainerWithPerks(allPerks, group);

            if (areaBuffCodes.Length != 0)
                FillContainerWithBuffs(areaBuffCodes, group);
        }

        /// <summary>
        /// Activates a group header under _perkGroupsContainer and sets its title key.
        /// </summary>
        PerkGroupInfoPrefab CreatePerkGroupContainer(string titleTranslationKey)
        {
            var group = _perkInfoGroupPrefabsContainer
                .ActivateItem(() => Instantiate(_perkGroupInfoPrefab), _perkGroupsContainer);
            group.Init(titleTranslationKey);

            return group;
        }

        /// <summary>
        /// Identical buff codes share one row holding all their copies, in order of first
        /// appearance. Example: [x, x, y] gives two rows, one with [x, x] and one with [y].
        /// </summary>
        void FillContainerWithBuffs(string[] areaBuffCodes, PerkGroupInfoPrefab container)
        {
            var buffGroups = areaBuffCodes.GroupBy(x => x);

            foreach (var buff in buffGroups)
            {
                var perkInfoPrefab = GetPerkInfoPrefab(container.transform);
                perkInfoPrefab.InitWithBuffs(buff.ToArray());
            }
        }

        /// <summary>
        /// The same merging for perks, keyed by Id: perks with Ids a, b, a give a row holding both
        /// a perks first, then a row for b.
        /// </summary>
        void FillContainerWithPerks(Perk[] allPerks, PerkGroupInfoPrefab container)
        {
            var groupedPerks = allPerks.GroupBy(x => x.Id);

            foreach (var perks in groupedPerks)
            {
                var perkInfoPrefab = GetPerkInfoPrefab(container.transform);
                perkInfoPrefab.InitWithPerks(perks.ToArray());
            }
        }
    }
}
