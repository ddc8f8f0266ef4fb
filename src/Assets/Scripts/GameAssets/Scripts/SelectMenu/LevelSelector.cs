/*
 * Drives the act map on the level-select screen. It places each act's nodes into slots laid out in
 * the scene and works out which nodes the player may start next. It then switches the info panels,
 * route arrows, activate buttons and return button to match. On enable it loads the campaign's
 * active act, opens any pending modal window and subscribes to node-finished events, which trigger
 * UpdateView. Starting a node goes through the campaign service, and the node's type then picks a
 * scene or window. Closing a reward or question window chains to the next modal or to starting the
 * node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enums;
using Global;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.EventArguments.Campaign;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Shops;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models.SpecialCampaign;
using SceneMain;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Ui;
using SceneMain.Windows;
using SelectMenu.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.UtilComponents;
using CampaignScope = Bravator.Core.Domain.Environments.CampaignScope;

namespace SelectMenu
{
    public class LevelSelector : EntityPrefab, IMissionEventConsumer<ActNodeFinishedEventArgs>
    {
        /// <summary>
        /// Set in Awake; other windows such as ShopWindow reach the map through it to call
        /// UpdateView.
        /// </summary>
        public static LevelSelector Instance;
    
        public int CurrentActCode => _currentAct.ActCode;

        /// <summary>
        /// The slots the player can start next: one entry when a single path continues, two when
        /// the route forks. UpdateDefaultView branches on this count.
        /// </summary>
        private readonly List<NodeCase> _nodesToActivate = new List<NodeCase>();
    
        /// <summary>
        /// Built per load by DrawActButtons; stays null when the campaign has only one act or right
        /// after ResetMap.
        /// </summary>
        private ActButton[] _actButtons;
        private Act _currentAct;
        
        private NodeCase _currentSelectedNode;

        [SerializeField] private NodeCase _nodePrefab;
        [SerializeField] private ActButton _actNodeButtonPrefab;
        [SerializeField] private Button _returnButton;
        private HideIfBackgroundComponent _returnButtonHideIfBackgroundComponent;
    
        [SerializeField] private ActivateNodeButtonPrefab _activateNodeButton;
        [SerializeField] private ActivateNodeButtonPrefab _activateLeftNodeButton;
        [SerializeField] private ActivateNodeButtonPrefab _activateRightNodeButton;
    
        [SerializeField] private Transform _nodeContainer;
        [SerializeField] private Transform _actButtonsContainer;
        [SerializeField] private Transform _mapPanel;
        [SerializeField] private GameObject _defaultNodeArrow;
        [SerializeField] private GameObject _selectRouteArrows;
        [SerializeField] private InfoPanel _infoPanel;
        [SerializeField] private SelectRoutePanel _selectRoutePanel;
        [SerializeField] private CorruptionProgressBarPrefab _corruptionProgressBarPrefab;
        [SerializeField] private QuestionWindow _questionWindow;
        [SerializeField] private RewardWindow _rewardWindow;
        [SerializeField] private NotifyWindow _notifyWindow;
        [SerializeField] private CrownShopWindow _crownShopWindow;
    
        [Header("Settings")]
        [SerializeField] private ActStage[] _stages;
        [SerializeField] private float _missionNodeScale = 1f;

        [Header("Background")] 
        [SerializeField] private Image _backgroundTopImage;
        [SerializeField] private Image _backgroundMiddleImage;
        [SerializeField] private Image _backgroundBottomImage;


        public void Awake()
        {
            Instance = this;
            // Cached once so each UpdateDefaultView can pause or unpause the return button's
            // hiding.
            _returnButtonHideIfBackgroundComponent = _returnButton.GetComponentInParent<HideIfBackgroundComponent>();
        }

        public void OnEnable()
        {
            // Drops any stale selection; the view drawn here is redrawn by LoadAct below once the
            // node list is current.
            ResetSelect();

            var campaign = Core.CampaignEnvironment.CampaignService.Campaign;
            if (campaign.CanWin())
            {
                // ActCode is compared as a zero-based index: with three acts, the last one has
                // code 2.
                var isLastAct = campaign.ActiveAct.ActCode == campaign.Acts.Length - 1;
                _notifyWindow.ShowCampaignFinishNotify(isLastAct);
            }
            
            LoadAct(Core.CampaignEnvironment.CampaignService.Campaign.ActiveAct);
            TryOpenModalWindow();
            
            var showCorruptionProgressBars = GameDataManager.Instance.Settings.ShowCorruptionProgressBars;
            if (showCorruptionProgressBars)
                _corruptionProgressBarPrefab.ShowCurrentValue();
            _corruptionProgressBarPrefab.gameObject.SetActive(showCorruptionProgressBars);

            // Paired with Remove in OnDisable, so node-finished events refresh the map only while
            // it is enabled.
            Core.CampaignEnvironment.CampaignMessenger.Register<ActNodeFinishedEventArgs>(MissionEvent.ActNodeFinished, this);
        }

        /// <summary>
        /// Unsubscribes first so the handler runs once per ShowRewards. Another pending modal takes
        /// priority; otherwise the node is started with no id passed.
        /// </summary>
        private void RewardWindowOnClose(object sender, EventArgs e)
        {
            _rewardWindow.OnClose -= RewardWindowOnClose;
            if(!TryOpenModalWindow())
                TryStartTargetNode();
        }
    
        private void QuestionWindowOnClose(object sender, EventArgs e)
        {
            _questionWindow.OnClose -= QuestionWindowOnClose;
            if(!TryOpenModalWindow())
                TryStartTargetNode();
        }

        /// <summary>
        /// Works as a toggle. Choosing a different node selects it and shows its info; choosing the
        /// already selected node deselects it and restores the default view. Returns true only when
        /// a node became selected.
        /// </summary>
        public bool SelectNode(NodeCase nodeCase, bool selectedByButton = false)
        {
            var isSelected = false;
            if (_currentSelectedNode == null || _currentSelectedNode.ActNode.Id != nodeCase.ActNode.Id)
            {
                if(_currentSelectedNode != null)
                    _currentSelectedNode.DeselectNode();
                _currentSelectedNode = nodeCase;
                _infoPanel.ShowPanel(_currentAct, nodeCase.ActNode);
                _selectRoutePanel.HidePanel();
            
                // The single activate button is cleared unless the chosen node is the only
                // startable one, in which case it keeps its target.
                if(_nodesToActivate.Count != 1 || _currentSelectedNode.ActNode.Id != _nodesToActivate[0].ActNode.Id)
                    _activateNodeButton.Init();
            
                // The fork buttons keep their targets only when the selection came from a button
                // during a two-way fork and the node is one of the two branches.
                if (!selectedByButton || _nodesToActivate.Count != 2 || _nodesToActivate.All(x => x.ActNode.Id != _currentSelectedNode.ActNode.Id))
                {
                    _activateLeftNodeButton.Init();
                    _activateRightNodeButton.Init();
                }

                isSelected = true;
            }
            else
            {
                _currentSelectedNode.DeselectNode();
                ResetSelect();
            }

            return isSelected;
        }

        public void ResetSelect()
        {
            _currentSelectedNode = null;
            UpdateDefaultView();
        }

        /// <summary>
        /// Rebuilds the view shown when nothing is selected, driven by _nodesToActivate. Two
        /// entries show the route choice with the left and right buttons. One entry shows that
        /// node's info, the single button and the arrow. None shows the crown shop panel, the
        /// act-transition panel or nothing. Buttons get nodes only when selection is allowed.
        /// </summary>
        private void UpdateDefaultView()
        {
            // Listeners are added again at the end of every refresh; removing them first keeps
            // exactly one return action.
            _returnButton.onClick.RemoveAllListeners();

            _returnButtonHideIfBackgroundComponent.UnPause();

            var isSelectAllowed = GetIsSelectAllowed();

            if (_nodesToActivate.Count == 2)
            {
                _activateNodeButton.Init();
                _activateLeftNodeButton.Init(isSelectAllowed ? _nodesToActivate[0] : null);
                _activateRightNodeButton.Init(isSelectAllowed ? _nodesToActivate[1] : null);

                _infoPanel.HidePanel();
                _selectRoutePanel.ShowPanel(_nodesToActivate[0].ActNode, _nodesToActivate[1].ActNode);
                // The arrows keep their x position and move to the height of the first branch.
                _selectRouteArrows.transform.position = new Vector3(_selectRouteArrows.transform.position.x, _nodesToActivate[0].transform.position.y, 0);
                _selectRouteArrows.SetActive(true);
                _defaultNodeArrow.SetActive(false);
            }
            else if (_nodesToActivate.Count == 1)
            {
                var nodeCase = _nodesToActivate[0];
                _activateNodeButton.Init(isSelectAllowed ? nodeCase : null);
                _activateLeftNodeButton.Init();
                _activateRightNodeButton.Init();


                _infoPanel.ShowPanel(_currentAct, nodeCase.ActNode);
                _selectRoutePanel.HidePanel();
                _selectRouteArrows.SetActive(false);
                _defaultNodeArrow.transform.position = nodeCase.transform.position;
                _defaultNodeArrow.SetActive(true);
            }
            else
            {
                _activateLeftNodeButton.Init();
                _activateRightNodeButton.Init();
                if (CampaignScope.CampaignService.CrownShop != null)
                {
                    _activateNodeButton.Init();
                    _infoPanel.ShowCrownShopPanel();
                }
                else if (_currentAct != null)
                {
                    _activateNodeButton.Init(null, true);
                    _infoPanel.ShowActTransitionPanel(_currentAct);
                }
                else
                {
                    _activateNodeButton.Init();
                    _infoPanel.HidePanel();
                }
                
                _selectRoutePanel.HidePanel();
                _selectRouteArrows.SetActive(false);
                _defaultNodeArrow.SetActive(false);
            }
        
            // When selection is allowed, return leads to the menu scene. Otherwise it toggles the
            // map viewer and the button's hiding is paused.
            if(isSelectAllowed)
            {
                _returnButton.onClick.AddListener(() => { SceneStateController.Instance.ChangeScene(SceneState.Menu); });
            }
            else
            {
                _returnButton.onClick.AddListener(() => { MapViewer.Instance.ChangeState(); });
                _returnButtonHideIfBackgroundComponent.Pause();
            }
        }

        /// <summary>
        /// Selection is allowed only on the SelectLevel scene while no crown shop is open;
        /// otherwise the map is view-only.
        /// </summary>
        private static bool GetIsSelectAllowed()
        {
            return SceneStateController.CurrentScene == SceneState.SelectLevel
                && CampaignScope.CampaignService.CrownShop == null;
        }

        /// <summary>
        /// Does nothing without a campaign. It clears slots and act buttons, sets the act's
        /// backgrounds and initializes each slot from its node. Then it computes the startable
        /// nodes, refreshes slot states, redraws act buttons and the default view.
        /// UpdateNodesToActivate must run before UpdateDefaultView, which reads the list.
        /// </summary>
        public void LoadAct(Act act)
        {
            if (Core.CampaignEnvironment.CampaignService.Campaign != null)
            {
                ResetMap();
                UpdateBackgroundImages(act.ActCode);

                _currentAct = act;
                for (var stageIndex = act.Nodes.Length - 1; stageIndex > -1; stageIndex--)
                {
                    var nodeLength = act.Nodes[stageIndex].Length;
                    for (var nodeIndex = 0; nodeIndex < nodeLength; nodeIndex++)
                    {
                        var node = act.Nodes[stageIndex][nodeIndex];
                        if (TryGetNodeCase(stageIndex, nodeIndex, out var nodeCase))
                        {
                            nodeCase.Init(node, stageIndex);
                        }
                    }
                }

                UpdateNodesToActivate(act);
                UpdateNodes();
                DrawActButtons(act);
                UpdateDefaultView();
            }
        }

        /// <summary>
        /// Lighter refresh used after node events and window closes. It recomputes startable nodes
        /// from the active act and redraws without rebuilding slots or act buttons.
        /// </summary>
        public void UpdateView()
        {
            UpdateNodesToActivate(Core.CampaignEnvironment.CampaignService.Campaign.ActiveAct);
            UpdateDefaultView();
            UpdateNodes();
        }

        /// <summary>
        /// If the selected node is already the campaign's active node and has its own window, that
        /// window is reopened without activating the node again. Every other case, including
        /// battles and a missing nodeId, goes to TryStartTargetNode.
        /// </summary>
        public void ActivateCurrentNode(int? nodeId)
        {
            if (nodeId.HasValue
                && Core.CampaignEnvironment.CampaignService.Campaign.ActiveNode != null
                && _currentSelectedNode != null
                && _currentSelectedNode.ActNode.Id == Core.CampaignEnvironment.CampaignService.Campaign.ActiveNode.Id)
            {
                switch (_currentSelectedNode.ActNode.Type)
                {
                    case ActNodeType.Shop:
                        Prefabs.ShopWindow.Instance.Show();
                        return;
                    case ActNodeType.Reward:
                        CardSelectWindow.Instance.Show(RewardNodeService.Instance.RewardNode, true, true);
                        return;
                    case ActNodeType.Upgrade:
                        CardSelectWindow.Instance.Show(Core.CampaignEnvironment.CampaignService.UpgradeNode, true, true);
                        return;
                    case ActNodeType.Enchant:
                        EnchantWindow.Instance.Show(Core.CampaignEnvironment.CampaignService.EnchantNode);
                        return;
                    case ActNodeType.Unlockable:
                        UnlockableShopWindow.Instance.Show();
                        return;
                }
            }
            
            TryStartTargetNode(nodeId);
        }

        /// <summary>
        /// If the service activates the node, its type picks the scene or window; a type not listed
        /// throws. If activation fails, a pending modal window is offered instead.
        /// </summary>
        public void TryStartTargetNode(int? nodeId = null)
        {
            var campaignService = Core.CampaignEnvironment.CampaignService;
            var campaign = campaignService.Campaign;
            if (campaignService.TryActivateNode(nodeId))
            {
                switch (campaign.ActiveNode.Type)
                {
                    case ActNodeType.Battle:
                        SceneStateController.Instance.ChangeScene(SceneState.Main);
                        return;
                    case ActNodeType.Shop:
                        Prefabs.ShopWindow.Instance.Show();
                        return;
                    case ActNodeType.Reward:
                        CardSelectWindow.Instance.Show(RewardNodeService.Instance.RewardNode, true, true);
                        return;
                    case ActNodeType.Upgrade:
                        CardSelectWindow.Instance.Show(campaignService.UpgradeNode, true, true);
                        return;
                    case ActNodeType.Enchant:
                        EnchantWindow.Instance.Show(campaignService.EnchantNode);
                        return;
                    case ActNodeType.Unlockable:
                        UnlockableShopWindow.Instance.Show();
                        return;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            
            TryOpenModalWindow();
        }

        /// <summary>
        /// Advances only when the active act's final node is complete; then loads the new active
        /// act and shows any pending modal. DrawActButtons wires it to the next act's button.
        /// </summary>
        public void FinishAct()
        {
            if(!ActIsPassed(Core.CampaignEnvironment.CampaignService.Campaign.ActiveAct))
                return;
            
            Core.CampaignEnvironment.CampaignService.FinishActiveAct();
            LoadAct(Core.CampaignEnvironment.CampaignService.Campaign.ActiveAct);
            TryOpenModalWindow();
        }

        /// <summary>
        /// Checks pending items in order: rewards, an unpassed question, then the crown shop. It
        /// opens the first one found and returns true, so callers start a node only when nothing
        /// modal is shown. Once the active act is passed it returns false at once.
        /// </summary>
        private bool TryOpenModalWindow()
        {
            var campaignService = Core.CampaignEnvironment.CampaignService;
            var campaign = campaignService.Campaign;
            if (ActIsPassed(campaign.ActiveAct))
                return false;

            if (campaign.Rewards.Count > 0)
            {
                _rewardWindow.ShowRewards();
                // Added after showing; the handler removes itself when the window closes.
                _rewardWindow.OnClose += RewardWindowOnClose;
                return true;
            }

            if (campaign.CurrentQuestion != null && !campaign.CurrentQuestion.IsPassed)
            {
                _questionWindow.ShowQuestion();
                _questionWindow.OnClose += QuestionWindowOnClose;
                return true;
            }

            if (campaignService.CrownShop != null)
            {
                _crownShopWindow.Show();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// With one act no buttons are drawn. Otherwise the button after the active act unlocks and
        /// calls FinishAct when that act is passed; the loaded act is selected, later acts are
        /// locked and earlier ones unlocked. With 4 acts, active and loaded index 1 passed, buttons
        /// are: 0 unlocked, 1 selected, 2 unlocked with FinishAct, 3 locked.
        /// </summary>
        private void DrawActButtons(Act loadedAct)
        {
            var actNumber = Core.CampaignEnvironment.CampaignService.Campaign.Acts.Length;
            if (actNumber == 1)
                return;
            _actButtons = new ActButton[actNumber];
            var acts = Core.CampaignEnvironment.CampaignService.Campaign.Acts.ToList();
            if (acts.Count < actNumber)
                actNumber = acts.Count;
            var openedActIndex = acts.IndexOf(Core.CampaignEnvironment.CampaignService.Campaign.ActiveAct);
            var loadedActIndex = acts.IndexOf(loadedAct);
            for (int i = 0; i < actNumber; i++)
            {
                var act = Core.CampaignEnvironment.CampaignService.Campaign.Acts[i];
                var newActButton = Instantiate(_actNodeButtonPrefab, _actButtonsContainer);
                newActButton.Init(act);
                _actButtons[i] = newActButton;
                if (ActIsPassed(Core.CampaignEnvironment.CampaignService.Campaign.ActiveAct) && i == openedActIndex + 1)
                {
                    newActButton.Unlock();
                    newActButton.AddActionOnButton(FinishAct);
                }
                else if (i == loadedActIndex)
                {
                    newActButton.Select();
                }
                else if (i > openedActIndex)
                {
                    newActButton.Lock();
                }
                else
                {
                    newActButton.Unlock();
                }
            }
        }

        /// <summary>
        /// An act counts as passed when the last node of its last stage is Complete. Indexing from
        /// the end requires at least one stage holding at least one node.
        /// </summary>
        private bool ActIsPassed(Act act) => act.Nodes[^1][^1].State == ActNodeState.Complete;

        /// <summary>
        /// Pushes the current select-allowed flag to every slot in the layout, including slots the
        /// act does not use.
        /// </summary>
        private void UpdateNodes()
        {
            var isSelectAllowed = GetIsSelectAllowed();
            foreach (var stage in _stages)
            {
                foreach (var nodeCase in stage.Nodes)
                {
                    nodeCase.UpdateNode(isSelectAllowed);
                }
            }
        }

        /// <summary>
        /// actCode is used directly as an index into the campaign's acts.
        /// </summary>
        private void UpdateBackgroundImages(int actCode)
        {
            var campaign = Core.CampaignEnvironment.CampaignService.Campaign;
            _backgroundTopImage.sprite = AssetBundleLoader.GetSprite(campaign.Acts[actCode].BackgroundTopImage, false);
            _backgroundMiddleImage.sprite = AssetBundleLoader.GetSprite(campaign.Acts[actCode].BackgroundMiddleImage, false);
            _backgroundBottomImage.sprite = AssetBundleLoader.GetSprite(campaign.Acts[actCode].BackgroundBottomImage, false);
        }

        private void OnDisable()
        {
            // Skips unregistering when the messenger is null.
            if(Core.CampaignEnvironment.CampaignMessenger != null)
                Core.CampaignEnvironment.CampaignMessenger.Remove(MissionEvent.ActNodeFinished, this);
        }
        

        /// <summary>
        /// Deactivates every slot and destroys the act buttons so LoadAct starts from an empty map.
        /// </summary>
        private void ResetMap()
        {
            foreach (var stage in _stages)
            {
                foreach (var node in stage.Nodes)
                {
                    node.Deactivate(true);
                }
            }

            if (_actButtons != null)
            {
                foreach (var actButton in _actButtons)
                {
                    if(actButton != null)
                        Destroy(actButton.gameObject);
                }
                _actButtons = null;
            }
        }

        /// <summary>
        /// Scans stages from the first. A Completable node that is not reopened is the sole entry
        /// and ends the search. Otherwise every node the campaign can activate is collected, and
        /// the first stage that yields any ends the search; two activatable fork nodes give the
        /// route-choice case.
        /// </summary>
        private void UpdateNodesToActivate(Act act)
        {
            _nodesToActivate.Clear();
            for (var stageIndex = 0; stageIndex < act.Nodes.Length; stageIndex++)
            {
                var nodeLength = act.Nodes[stageIndex].Length;
                for (var nodeIndex = 0; nodeIndex < nodeLength; nodeIndex++)
                {
                    if (TryGetNodeCase(stageIndex, nodeIndex, out var nodeCase))
                    {
                        var actNode = act.Nodes[stageIndex][nodeIndex];
                        if (actNode.State == ActNodeState.Completable && !actNode.IsReopened)
                        {
                            _nodesToActivate.Add(nodeCase);
                            return;
                        }
                    }
                }

                for (var nodeIndex = 0; nodeIndex < nodeLength; nodeIndex++)
                {
                    if (TryGetNodeCase(stageIndex, nodeIndex, out var nodeCase))
                    {
                        var actNode = act.Nodes[stageIndex][nodeIndex];
                        if (Core.CampaignEnvironment.CampaignService.Campaign.CanActivateNode(actNode))
                        {
                            _nodesToActivate.Add(nodeCase);
                        }
                    }
                }

                if (_nodesToActivate.Count > 0)
                {
                    break;
                }
            }
        }

        public void Consume(ActNodeFinishedEventArgs eventArgs)
        {
            UpdateView();
        }

        private bool TryGetNodeCase(int stageIndex, int nodeIndex, out NodeCase nodeCase)
        {
            // An act with more stages or nodes than the layout has slots logs an error and the
            // node is skipped; a null slot also returns false.
            if (_stages.Length <= stageIndex || _stages[stageIndex].Nodes.Length <= nodeIndex)
            {
                Debug.LogError($"Not find case s{stageIndex}_n{nodeIndex} | skip this node");
                nodeCase = null;
            }
            else
            {
                nodeCase = _stages[stageIndex].Nodes[nodeIndex];
            }
            return nodeCase != null;
        }
        
        /// <summary>
        /// Wraps a stage's slots so the inspector can serialize them; Unity does not serialize
        /// nested arrays directly.
        /// </summary>
        [Serializable]
        private struct ActStage
        {
            public NodeCase[] Nodes;
        }
    }
}
