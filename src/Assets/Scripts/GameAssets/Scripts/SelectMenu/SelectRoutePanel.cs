/*
 * Fills a two-sided panel describing the two branches of a route fork; LevelSelector shows it when
 * two nodes can be started. Each side gets the node's icon, a title chosen by whether the node has
 * a mission, and a description.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SelectMenu
{
    public class SelectRoutePanel : MonoBehaviour
    {
        [SerializeField] private Image _leftIcon;
        [SerializeField] private Image _rightIcon;
        [SerializeField] private TextMeshProUGUI _leftTitleText;
        [SerializeField] private TextMeshProUGUI _leftDescriptionText;
        [SerializeField] private TextMeshProUGUI _rightTitleText;
        [SerializeField] private TextMeshProUGUI _rightDescriptionText;
        public void HidePanel()
        {
            gameObject.SetActive(false);
        }

        public void ShowPanel(ActNode leftNode, ActNode rightNode)
        {
            UpdateInfo(leftNode, rightNode);
            gameObject.SetActive(true);
        }

        private void UpdateInfo(ActNode leftNode, ActNode rightNode)
        {
            UpdateSideInfo(leftNode, _leftIcon, _leftTitleText, _leftDescriptionText);
            UpdateSideInfo(rightNode, _rightIcon, _rightTitleText, _rightDescriptionText);
        }

        /// <summary>
        /// Nodes without a mission are titled "Event" and show their translated description
        /// unchanged. Mission nodes are titled "Objective", and their description is used as a
        /// format string given the wave count. For example, a {0} placeholder with 3 waves reads 3.
        /// </summary>
        private void UpdateSideInfo(ActNode actNode, Image icon, TextMeshProUGUI titleText, TextMeshProUGUI descriptionText)
        {
            icon.sprite = AssetBundleLoader.GetSprite(actNode.NodeView.Image, false);
            string title; string description;
            if (actNode.Mission == null)
            {
                title = "Event";
                description = actNode.DescriptionTranslation.TryTranslate();
            }
            else // Mission
            {
                title = "Objective";
                description = string.Format(actNode.DescriptionTranslation.TryTranslate(), actNode.Mission.Waves.Count);
            }

            // The title is a key translated here, while the description was already translated
            // above.
            titleText.text = title.TryTranslate();
            descriptionText.text = description;
        }
    }
}
