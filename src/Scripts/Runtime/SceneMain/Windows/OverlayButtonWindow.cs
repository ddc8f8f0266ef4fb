/*
 * Singleton overlay with one back button: Show attaches a click callback and shows it, and Hide
 * strips every listener and hides it, so no callback carries over to the next Show.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SceneMain.Windows
{
    public class OverlayButtonWindow : MonoBehaviour
    {
        public static OverlayButtonWindow Instance { get; private set; }
        
        [SerializeField] Button _backButton;

        void Awake()
        {
            Instance = this;

            // Starts hidden with no listeners until Show is called.
            Hide();
        }

        public void Show(UnityAction actionOnClick)
        {
            _backButton.onClick.AddListener(actionOnClick);
            
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            _backButton.onClick.RemoveAllListeners();
            
            gameObject.SetActive(false);
        }
    }
}
