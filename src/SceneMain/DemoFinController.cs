/*
 * Controls the end-of-demo screen. Show activates it and adds a full blocker keyed by this
 * object's instance id. Either button removes that blocker, abandons the run and switches to the
 * menu scene. The wishlist button is shown only when the settings enable it.
 */
using Enums;
using Bravator.Core.GameData;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain
{
    public class DemoFinController : MonoBehaviour
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private GameObject _wishlistButtonContainer;

        private void Awake()
        {
            _closeButton.onClick.AddListener(Close);
            _backButton.onClick.AddListener(Close);
            _wishlistButtonContainer.SetActive(GameDataManager.Instance.Settings.WishlistButtonEnabled);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
        }

        private void Close()
        {
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
            Core.CampaignEnvironment.CampaignService.AbandonRun();
            SceneStateController.Instance.ChangeScene(SceneState.Menu);
        }
    }
}
