/*
 * Shows a window listing cards for the given codes. On Continue it hides itself and opens the
 * encyclopedia's card view. For each code, a card prefab is activated from an object container
 * under the cards viewer, initialised with that code and handed to the viewer in one list.
 * Instance is set in Awake, and the window starts hidden.
 */
using System.Collections.Generic;
using SceneEncyclopedia;
using SceneMain.Containers;
using SceneMain.Prefabs;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Windows
{
    public class CampaignUnsealedCardsWindow : MonoBehaviour
    {
        /// <summary>
        /// Null until Awake runs; the last instance to wake replaces any earlier one.
        /// </summary>
        public static CampaignUnsealedCardsWindow Instance { get; private set; }
        
        [SerializeField]
        private WindowCardsViewerPrefab _windowCardsViewer;
        [SerializeField]
        private UnsealedWindowCardPrefab _unsealedWindowCardPrefab;
        [SerializeField]
        private Button _continueButton;
        [SerializeField]
        private TextMeshProUGUI _titleText;
        
        /// <summary>
        /// Built over the cards viewer's transform and used to supply one card object per code.
        /// </summary>
        private ObjectContainer<UnsealedWindowCardPrefab> _windowCardPrefabs;

        public void Awake()
        {
            Instance = this;
            _windowCardPrefabs = new ObjectContainer<UnsealedWindowCardPrefab>(_windowCardsViewer.transform);
            _continueButton.onClick.AddListener(OnContinueClick);
            gameObject.SetActive(false);
        }

        public void ShowWindow(HashSet<string> cardCodes)
        {
            // The title is translated on each show, so it follows the current language.
            _titleText.text = LocalizationDataManager.Translate("UnsealedCardsWindowTitle");
            var windowCardPrefabs = GetWindowCardPrefabs(cardCodes);
            // The cards are built before the viewer is initialised with them and before the window
            // becomes visible.
            _windowCardsViewer.Init(windowCardPrefabs);
            _continueButton.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }

        private void OnContinueClick()
        {
            // The window hides first, then the encyclopedia opens its card view.
            HideWindow();
            EncyclopediaController.Instance.ShowCards();
        }

        private void HideWindow()
        {
            gameObject.SetActive(false);
        }

        private List<BaseWindowCardPrefab> GetWindowCardPrefabs(HashSet<string> cardCodes)
        {
            var list = new List<BaseWindowCardPrefab>();
            // One card per code. An empty set yields an empty list, and the order follows HashSet
            // enumeration, which is not guaranteed to match insertion order.
            foreach (var cardCode in cardCodes)
            {
                UnsealedWindowCardPrefab unsealededCard = _windowCardPrefabs.ActivateItem(() => Instantiate(_unsealedWindowCardPrefab), null);
                unsealededCard.Init(_windowCardsViewer, cardCode);
                list.Add(unsealededCard);
            }

            return list;
        }
    }
}
