/*
 * Fills the select-menu info panel for whatever the player is looking at: a map node, the crown
 * shop, or the transition between acts. ShowPanel creates the pooled icon containers on first use.
 * UpdateInfo then sets the image, title, objective and description, along with the vault and clan
 * icons, boss icon, card and unit previews, and a locked overlay. The crown shop and transition
 * views reuse the same widgets, calling Clear first to hide the node-specific parts. HidePanel
 * deactivates the panel and its unit preview.
 */
using System;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Domain;
using static Bravator.Core.Domain.Environments.CampaignScope;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Containers;
using SceneMain.Prefabs.Ui;
using SelectMenu.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using GlobalScope = Bravator.Core.Domain.Environments.GlobalScope;

namespace SelectMenu
{
    public class InfoPanel : MonoBehaviour
    {
        /// <summary>
        /// This is the number of complexity pips that UpdateComplexityView draws.
        /// </summary>
        private const int NumberOfComplexities = 3;

        [SerializeField]
        private Image _icon;
        
        [SerializeField]
        private Image _bossIcon;
        
        [SerializeField]
        private TextMeshProUGUI _titleMissionText;

        [SerializeField]
        private TextMeshProUGUI _descriptionMissionText;

        [SerializeField]
        private TextMeshProUGUI _objectiveText;

        [SerializeField]
        private GameObject _vaultsTitle;
        
        [SerializeField]
        private GameObject _clansTitle;

        [SerializeField]
        private GameObject _inConstruction;

        [SerializeField] 
        private GameObject _lockedBlur;

        [SerializeField] 
        private TextMeshProUGUI _lockedDescription;
        
        [SerializeField]
        private GameObject _descriptionContainer;
        
        [SerializeField]
        private Transform _statusContainer;
        
        [SerializeField] 
        private Transform _infoBravatorIconsContainer;
        
        [SerializeField]
        private StatusPrefab _statusPrefab;

        [SerializeField] 
        private ComplexityImagePrefab _complexityImagePrefab;
        
        [SerializeField] 
        private Transform _complexityContainer;

        [SerializeField] 
        private InfoPanelBravatorCardsPreview _infoPanelBravatorCardsPreview;

        [SerializeField] 
        private InfoPanelBravatorUnitPreviewContainer _infoPanelBravatorUnitPreview;
        
        private ObjectContainer<StatusPrefab> _vaultsObjectContainer;

        private ObjectContainer<StatusPrefab> _bravatorIconsObjectContainer;
        
        private ObjectContainer<ComplexityImagePrefab> _complexityImagePrefabsContainer;
        
        public void HidePanel()
        {
            gameObject.SetActive(false);
            HidePreviewBravator();
        }

        public void ShowPanel(Act act, ActNode actNode)
        {
            if (_vaultsObjectContainer == null)
            {
                // Each pool is built lazily on the first ShowPanel and reused on later calls.
                _vaultsObjectContainer = new ObjectContainer<StatusPrefab>(transform);
            }
            
            if (_bravatorIconsObjectContainer == null)
            {
                _bravatorIconsObjectContainer = new ObjectContainer<StatusPrefab>(transform);
            }
            
            if (_complexityImagePrefabsContainer == null)
            {
                _complexityImagePrefabsContainer = new ObjectContainer<ComplexityImagePrefab>(_complexityContainer);
            }
            
            UpdateInfo(actNode);
            gameObject.SetActive(true);

            // The under-construction marker shows only in demo builds, for nodes not enabled in
            // the demo. The same test makes UpdateInfo show the node's plain image instead of
            // mission details.
            _inConstruction.SetActive(GameDataManager.Instance.Settings.IsDemo && !actNode.EnabledInDemo);
        }
        
        public void ShowCrownShopPanel()
        {
            Clear();
            
            _icon.sprite = AssetBundleLoader.GetSprite("mission_icons/deckbuilder_normal");
            
            _titleMissionText.text = LocalizationDataManager.Translate("CrownShop");
            
            _lockedBlur.SetActive(false);
            
            // The crown shop has no description block, so it is hidden along with the locked
            // overlay; only the icon and title are set.
            _descriptionContainer.SetActive(false);
        }
        
        public void ShowActTransitionPanel(Act currentAct)
        {
            Clear();
            
            UpdateTransitionInfo(currentAct);
            gameObject.SetActive(true);
        }
        
        private void UpdateTransitionInfo(Act currentAct)
        {
            Clear();
            
            // With 3 acts, act code 2 is final: it shows FinalImage and the act-end texts. Codes 0
            // and 1 show TransitionImage and describe the act at code + 1.
            var isFinalAct = currentAct.ActCode == CampaignService.Campaign.Acts.Length - 1;
            var imageName = isFinalAct ? currentAct.FinalImage : currentAct.TransitionImage;
            _icon.sprite = AssetBundleLoader.GetSprite(imageName);
            
            var titleTranslate = LocalizationDataManager.Translate("ActTransitionTitle");
            var currentActTitle = LocalizationDataManager.TryTranslate(GameDataManager.Instance.Acts[currentAct.Code].TitleTranslation);
            // The translated title is a format pattern whose {0} receives the current act's title.
            // That title is looked up in game data by the act's Code, not its numeric ActCode.
            _titleMissionText.text = string.Format(titleTranslate, currentActTitle);

            string objectiveTextKey;
            string descriptionKey;
            if (isFinalAct)
            {
                objectiveTextKey = "InfoPanelActEndTitle";
                descriptionKey = "InfoPanelActEndDescription";
            }
            else
            {
                var nextActCode = currentAct.ActCode + 1;
                objectiveTextKey = CampaignService.Campaign.Acts[nextActCode].TitleTranslation;
                descriptionKey = CampaignService.Campaign.Acts[nextActCode].Description;                
            }
            
            _objectiveText.text = LocalizationDataManager.Translate(objectiveTextKey);
            _descriptionMissionText.text = LocalizationDataManager.Translate(descriptionKey);
            
            // Every non-final transition shows the locked overlay with the locked-act text and
            // hides the description. Only the final act shows its end-of-campaign description.
            var isDemoLockedAct = !isFinalAct;
            if (isDemoLockedAct)
            {
                _lockedDescription.text = LocalizationDataManager.Translate("InfoPanelLockedActDescription");
            }
            _lockedBlur.SetActive(isDemoLockedAct);
            
            _descriptionContainer.SetActive(!isDemoLockedAct);
        }

        private void Clear()
        {
            // Null-conditional because the crown shop and transition views can call Clear before
            // ShowPanel has created this pool.
            _vaultsObjectContainer?.Clear();
            
            HidePreviewBravator();
            _bossIcon.gameObject.SetActive(false);
            
            _vaultsTitle.SetActive(false);
            _clansTitle.SetActive(false);
        }

        private void ShowPreviewBravator(ActNode node)
        {
            // Event nodes have no mission, so they get no unit preview.
            if (node.Mission == null)
            {
                return;
            }

            // Gathers each unit code named in any wave part's BravatorCount, once each, in
            // first-seen order. For example, parts with {a,b} and {b,c} give [a,b,c].
            var bravatorCodes = node.Mission.Waves
                .SelectMany(x => x.Parts.SelectMany(y => y.BravatorCount.Keys)).Distinct().ToList();
            
            if (!string.IsNullOrEmpty(node.Mission.BravatorCommanderCode))
            {
                var bravatorCommanderModel = GlobalScope.GameDataManager.BravatorCommanders.GetItem(node.Mission.BravatorCommanderCode);
                // The commander's unit goes to the front of the preview list. It is inserted after
                // Distinct, so it is not de-duplicated against the wave units.
                bravatorCodes.Insert(0, bravatorCommanderModel.UnitCode);
            }

            _infoPanelBravatorUnitPreview.ShowPreview(bravatorCodes);
        }

        private void HidePreviewBravator()
        {
            _infoPanelBravatorUnitPreview.HidePreview();
        }
        
        private void UpdateInfo(ActNode actNode)
        {
            // Both icon pools are emptied before redrawing, because one panel instance is reused
            // for every node shown.
            _vaultsObjectContainer.Clear();

            _bravatorIconsObjectContainer.Clear();
            
            HidePreviewBravator();
            
            var isMission = actNode.Mission != null;
            
            // Stays 0 for events and for demo-locked missions, so {0} in their description formats
            // as 0.
            var wavesCount = 0;
            
            // Mission details are drawn only outside the demo, or for missions enabled in the
            // demo. Otherwise the node's own image is used, the same as for events.
            if (isMission && (!GameDataManager.Instance.Settings.IsDemo || actNode.EnabledInDemo))
            {
                _icon.sprite = AssetBundleLoader.GetSprite(actNode.Mission.SubBiome.MissionIsleImage);
                
                DrawBravatorInfoIcons(actNode);
                wavesCount = actNode.Mission.Waves.Count;
                
                // OrderBy on a bool puts visible vaults (false) before hidden ones (true). LINQ
                // OrderBy is stable, so spawn-point order is kept within each group.
                var vaultSpawnPoints = actNode
                    .Mission
                    .VaultSpawnPoints
                    .OrderBy(x => x.VaultSettings.IsHidden);

                foreach (var vaultSpawnPoint in vaultSpawnPoints)
                {
                    DrawVault(vaultSpawnPoint.BuildingCode, vaultSpawnPoint.VaultSettings.IsHidden);
                }

                ShowPreviewBravator(actNode);
            }
            else
            {
                _icon.sprite = AssetBundleLoader.GetSprite(actNode.NodeView.Image);
            }
            
            // The boss icon, card preview, title and objective are updated for every node kind,
            // whichever branch ran above.
            UpdateBossIcon(actNode);

            _infoPanelBravatorCardsPreview.UpdateView(actNode);

            _titleMissionText.text = LocalizationDataManager.TryTranslate(actNode.TitleTranslation);
            var objectiveKey = isMission ? "Objective" : "Event";
            _objectiveText.text = LocalizationDataManager.TryTranslate(objectiveKey);
            
            // Both section titles depend only on whether the node has a mission, not on the demo
            // check above.
            _vaultsTitle.SetActive(isMission);

            _clansTitle.SetActive(isMission);
            
            // The description translation is a format string whose {0} receives wavesCount; a
            // mission with 4 waves fills in 4.
            var description = string.Format(LocalizationDataManager.TryTranslate(actNode.DescriptionTranslation), wavesCount);
            _descriptionMissionText.text = description;

            // The current node is never shown as locked. Any other node is locked when the
            // campaign says it cannot be activated, which swaps the description for the locked
            // overlay.
            var isLockedMission = actNode.State != ActNodeState.Current && !Core.CampaignEnvironment.CampaignService.Campaign.CanActivateNode(actNode);
            if (isLockedMission)
            {
                _lockedDescription.text = LocalizationDataManager.Translate("InfoPanelLockedNodeDescription");
            }
            _lockedBlur.SetActive(isLockedMission);
            _descriptionContainer.SetActive(!isLockedMission);
        }

        private void UpdateComplexityView(Mission mission)
        {
            // Pips are rebuilt only for a mission. With null, the container is just hidden and its
            // earlier pips stay as they were.
            if (mission != null)
            {
                _complexityImagePrefabsContainer.Clear();
                
                var missionData= GlobalScope.GameDataManager.Missions.GetItem(mission.Code);
                // Any complexity outside the three listed values throws
                // ArgumentOutOfRangeException.
                int countToView = missionData.Complexity switch
                {
                    MissionComplexity.Simple => 0,
                    MissionComplexity.Common => 1,
                    MissionComplexity.Challenging  => 2,
                    _ => throw new ArgumentOutOfRangeException()
                };
                
                for (var i = 0; i < NumberOfComplexities; i++)
                {
                    var complexityImageObject = _complexityImagePrefabsContainer.ActivateItem(
                        () => Instantiate(_complexityImagePrefab)
                    );
                    // Pip i is lit when i <= countToView, so Simple lights 1 of 3 pips, Common
                    // lights 2 and Challenging lights all 3.
                    complexityImageObject.UpdateView(i <= countToView);
                }
            }

            _complexityContainer.gameObject.SetActive(mission != null);
        }

        private void DrawVault(string vaultCode, bool isHidden)
        {
            // Vault icons come from the same StatusPrefab as the clan icons but are activated into
            // _statusContainer rather than the clan icons' container.
            var vaultStatus = _vaultsObjectContainer.ActivateItem(
                () => Instantiate(_statusPrefab), 
                _statusContainer
                );
            
            vaultStatus.Init(vaultCode, isHidden);
        }
        
        private void DrawBravatorInfoIcons(ActNode actNode)
        {
            // The commander icon is drawn only when the mission names a commander, and it comes
            // before the clan icons.
            if (!string.IsNullOrEmpty(actNode.Mission.BravatorCommanderCode))
            {
                var bravatorCommanderModel = GlobalScope.GameDataManager.BravatorCommanders.GetItem(actNode.Mission.BravatorCommanderCode);
                var title = LocalizationDataManager.Translate(bravatorCommanderModel.TitleTranslation);
                var description = LocalizationDataManager.Translate(bravatorCommanderModel.DescriptionTranslation);
                DrawBravatorInfoIcon(bravatorCommanderModel.MissionInfoIcon, title, description);
            }
            
            // Each main clan is drawn once, however many spawn points use it. A clan without a
            // description translation gets a null description instead of a lookup with an empty
            // key.
            foreach (var bravatorClanCode in actNode
                         .Mission
                         .WaveSettings
                         .OrderedBravatorSpawnPoints
                         .Select(x => x.BravatorClanSpawnInfo.BravatorClanCode)
                         .Distinct())
            {
                var bravatorClanModel = GameDataManager.Instance.BravatorClans.GetItem(bravatorClanCode);
                DrawBravatorInfoIcon(
                    bravatorClanModel.IconImage,
                    LocalizationDataManager.Translate(bravatorClanModel.NameKey),
                    !string.IsNullOrEmpty(bravatorClanModel.DescriptionTranslation) ? LocalizationDataManager.Translate(bravatorClanModel.DescriptionTranslation) : null
                );
            }
            
            // Support clans get their own pass over spawn points that have one. Distinct runs per
            // pass, so a clan used both as main and as support is drawn twice.
            foreach (var bravatorClanCode in actNode
                         .Mission
                         .WaveSettings
                         .OrderedBravatorSpawnPoints
                         .Where(x => x.SupportBravatorClanSpawnInfo != null)
                         .Select(x => x.SupportBravatorClanSpawnInfo.BravatorClanCode)
                         .Distinct())
            {
                var supportBravatorClanModel = GameDataManager.Instance.BravatorClans.GetItem(bravatorClanCode);
                DrawBravatorInfoIcon(
                    supportBravatorClanModel.IconImage, 
                    LocalizationDataManager.Translate(supportBravatorClanModel.NameKey),
                    !string.IsNullOrEmpty(supportBravatorClanModel.DescriptionTranslation) ? LocalizationDataManager.Translate(supportBravatorClanModel.DescriptionTranslation) : null
                );
            }
        }

        private void DrawBravatorInfoIcon(string iconImage, string title, string description)
        {
            var statusPrefab = _bravatorIconsObjectContainer.ActivateItem(
                () => Instantiate(_statusPrefab),
                _infoBravatorIconsContainer
            );
            
            statusPrefab.Init(iconImage, title, description, 1);
        }

        private void UpdateBossIcon(ActNode actNode)
        {
            // The property pattern is false when Mission is null, so event nodes hide the boss
            // icon without a separate null check.
            var needShowBossIcon = actNode.Mission is { HasBoss: true };
            if (needShowBossIcon)
            {
                _bossIcon.sprite = AssetBundleLoader.GetSprite(actNode.Mission.BossModel.ActNodeInfoIcon);
            }
            _bossIcon.gameObject.SetActive(needShowBossIcon);
        }
    }
}
