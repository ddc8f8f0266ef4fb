/*
 * A map node button: Init binds it to an act node and shows that node's icon. UpdateNode enables
 * the button and shows the completed mark from the node's state and the campaign. A click or
 * SelectNode asks the shared LevelSelector to select it, and the selected frame follows the
 * answer. Deactivate deselects the node, unbinds it and can also hide it.
 */
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SelectMenu
{
    public class NodeCase : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Image _icon;
        [SerializeField] private GameObject _selectedFrame;
        [SerializeField] private GameObject _completedMark;

        private bool _isSelected;

        public ActNode ActNode { get; private set; }

        private void Awake()
        {
            _button.onClick.AddListener(OnClick);
        }

        public void Init(ActNode actNode, int stageIndex)
        {
            ActNode = actNode;
            _icon.sprite = AssetBundleLoader.GetSprite(actNode.NodeView.Image, false);
            gameObject.SetActive(true);
        }

        public void UpdateNode(bool isSelectAllowed)
        {
            if (ActNode == null)
            {
                return;
            }

            // A completable node may always be clicked; otherwise the campaign decides whether it
            // can be activated.
            var canActivate = ActNode.State == ActNodeState.Completable
                || Core.CampaignEnvironment.CampaignService.Campaign.CanActivateNode(ActNode);
            _button.interactable = isSelectAllowed && canActivate;
            _completedMark.SetActive(ActNode.State == ActNodeState.Complete);
        }

        public void SelectNode()
        {
            if (!_isSelected)
            {
                // Unlike a click, this passes true, and a node already selected isn't asked again.
                _isSelected = LevelSelector.Instance.SelectNode(this, true);
            }

            _selectedFrame.SetActive(_isSelected);
        }

        public void DeselectNode()
        {
            _selectedFrame.SetActive(false);

            // Only a node that holds the selection resets the selector.
            if (_isSelected)
            {
                _isSelected = false;
                LevelSelector.Instance.ResetSelect();
            }
        }

        public void Deactivate(bool hide)
        {
            // Deselecting first lets a selected node reset the selector before ActNode is cleared;
            // UpdateNode then does nothing until Init binds a node again.
            DeselectNode();
            ActNode = null;

            if (hide)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnClick()
        {
            _isSelected = LevelSelector.Instance.SelectNode(this);
            _selectedFrame.SetActive(_isSelected);
        }
    }
}
