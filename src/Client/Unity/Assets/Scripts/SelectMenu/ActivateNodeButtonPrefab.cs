/*
 * Drives the select-menu action button in one of two modes chosen by Init. In node mode, hovering
 * selects or deselects the bound node case, and clicking asks the level selector to activate that
 * node. In transition mode, clicking either ends the campaign, finishes the active act, or loads
 * the next act. Init must run before any pointer or click event, because those handlers read the
 * node case and the mode it sets.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using static Bravator.Core.Domain.Environments.CampaignScope;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SelectMenu
{
    public class ActivateNodeButtonPrefab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private NodeCase _nodeCase;
    
        [SerializeField] 
        private Button _button;
        
        [SerializeField] 
        private TextMeshProUGUI _activateNodeButtonText;
        
        private bool _initForTransition;

        public void Awake()
        {
            _button.onClick.AddListener(OnButtonClick);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // In transition mode, hover does nothing, even if a node case was passed to Init.
            if (_initForTransition) return;

            _nodeCase.SelectNode();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_initForTransition) return;

            _nodeCase.DeselectNode();
        }

        private void OnButtonClick()
        {
            if (!_initForTransition)
            {
                LevelSelector.Instance.ActivateCurrentNode(_nodeCase.ActNode.Id);
                return;
            }

            // The order of checks matters: the last act index (Acts.Length - 1) wins over
            // everything else. With 3 acts, act code 2 finishes the campaign even if it is also
            // the active act.
            var actCode = LevelSelector.Instance.CurrentActCode;
            if (actCode == CampaignService.Campaign.Acts.Length - 1)
            {
                SceneMain.SceneStateController.Instance.FinishCampaign();
                return;
            }

            var campaign = CampaignService.Campaign;
            // Viewing the active act finishes it. Any other non-last act loads the act after it,
            // so act code 0 while act 1 is active loads Acts[1].
            if (actCode == campaign.ActiveAct.ActCode)
            {
                LevelSelector.Instance.FinishAct();
                return;
            }
            
            var act = campaign.Acts[actCode + 1];
            LevelSelector.Instance.LoadAct(act);
        }

        public void Init(NodeCase nodeCase = null, bool initForTransition = false)
        {
            _nodeCase = nodeCase;
            _initForTransition = initForTransition;
            // Calling Init() with both defaults leaves the button hidden, since there is neither a
            // transition nor a node case.
            gameObject.SetActive(_initForTransition || nodeCase != null);

            if (_initForTransition)
            {
                // The label uses the same last-act test as OnButtonClick, so the text matches what
                // the click will do.
                var lastAct = LevelSelector.Instance.CurrentActCode == CampaignService.Campaign.Acts.Length - 1;
                _activateNodeButtonText.text = lastAct 
                    ? LocalizationDataManager.Translate("FinishCampaign") 
                    : LocalizationDataManager.Translate("Continue");
                return;
            }

            if (nodeCase != null)
            {
                _nodeCase = nodeCase;
                _activateNodeButtonText.text = LocalizationDataManager.Translate(_nodeCase.ActNode.NodeView.ActionButtonText);
            }
        }

        private void OnEnable()
        {
            // Re-applies the visibility rule from Init whenever the object is enabled, so enabling
            // it from elsewhere still leaves it hidden when nothing is bound.
            gameObject.SetActive(_initForTransition || _nodeCase != null);
        }
    }
}
