/*
 * Shows a modal notice with a title, a description and an optional image or video, either for a
 * tutorial event or for the end of a campaign. The two show methods fill the view and activate the
 * window. OnEnable and OnDisable add and remove the input blocker and the escape handling, so both
 * follow the window's visibility. Closing by button or escape runs the stored close action, if
 * any, and then deactivates the window.
 */
using System;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using Coffee.UISoftMask;
using Utils;
using SceneMain.Messengers;

namespace SceneMain.Windows
{
    public class NotifyWindow : MonoBehaviour
    {
        [SerializeField] private Image _background;
        [SerializeField] private Sprite _notifyBackground;
        [SerializeField] private Sprite _tutorialBackground;

        [SerializeField] private SoftMask _imageMask;
        [SerializeField] private Image _image;

        [SerializeField] private SoftMask _videoMask;
        [SerializeField] private VideoPlayer _videoPlayer;

        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;

        [SerializeField] private Button _continueButton;
        [SerializeField] private TextMeshProUGUI _continueButtonText;

        /// <summary>
        /// Only one close action is kept, so subscribing again replaces the previous one.
        /// </summary>
        private UnityAction _onCloseAction;

        private void Awake()
        {
            _continueButton.onClick.AddListener(HideWindow);
        }

        private void Start()
        {
            // Translated once at start, not on each show.
            _continueButtonText.text = LocalizationDataManager.Translate(nameof(Translation.Continue));
        }

        public void ShowTutorialEvent(TutorialEventModel tutorialEventModel)
        {
            UpdateView(tutorialEventModel.Image, tutorialEventModel.Video, tutorialEventModel.TitleTranslation,
                tutorialEventModel.DescriptionTranslation, true);
            ShowWindow();
        }

        public void SubscribeToClose(UnityAction onCloseAction)
        {
            _onCloseAction = onCloseAction;
        }

        /// <summary>
        /// Forgets the stored close action, so later closes run nothing extra.
        /// </summary>
        public void UnsubscribeFromClose()
        {
            if (_onCloseAction != null)
            {
                _continueButton.onClick.RemoveListener(_onCloseAction);
            }

            _onCloseAction = null;
        }

        public void ShowCampaignFinishNotify(bool isLastActInCampaign)
        {
            // The last act uses the win message and any other act uses the end message. Neither
            // shows a video.
            var notifyId = isLastActInCampaign ? "NotifyCampaignWin" : "NotifyCampaignEnd";

            var notifyMessage = GlobalScope.GameDataManager.NotifyMessages.GetItem(notifyId);
            UpdateView(notifyMessage.Image, null, notifyMessage.TitleTranslation, notifyMessage.DescriptionTranslation);
            ShowWindow();
        }

        private void UpdateView(string imageCode, string videoCode, string titleTranslation, string descriptionTranslation, bool isTutorial = false)
        {
            // Tutorials get their own background sprite.
            _background.sprite = isTutorial ? _tutorialBackground : _notifyBackground;

            var hasImage = !string.IsNullOrEmpty(imageCode);
            var hasVideo = !string.IsNullOrEmpty(videoCode);

            // The image is soft-masked only for tutorials; campaign notices show their image
            // unmasked.
            _imageMask.enabled = isTutorial && hasImage;

            // The sprite and clip are replaced only when a code is given. Otherwise the old asset
            // stays, but its container is hidden.
            if (hasImage)
            {
                _image.sprite = AssetBundleLoader.GetSprite(imageCode);
            }

            if (hasVideo)
            {
                _videoPlayer.clip = AssetBundleLoader.GetVideo(videoCode);
            }

            _imageMask.gameObject.SetActive(hasImage);
            _videoMask.gameObject.SetActive(hasVideo);
            _title.text = LocalizationDataManager.Translate(titleTranslation);
            _description.text = LocalizationDataManager.Translate(descriptionTranslation);
        }

        private void HideWindow()
        {
            _onCloseAction?.Invoke();
            gameObject.SetActive(false);
        }

        private void ShowWindow()
        {
            gameObject.SetActive(true);
        }

        private void OnEscapePressed(object sender, EventArgs e)
        {
            HideWindow();
        }

        private void OnEnable()
        {
            InputController.Instance.OnEscapePressed += OnEscapePressed;
            // The blocker is keyed by the GameObject's instance id, and OnDisable removes that
            // same key.
            GlobalBlockerObserver.Instance?.AddFullBlocker(gameObject.GetInstanceID());
        }

        private void OnDisable()
        {
            InputController.Instance.OnEscapePressed -= OnEscapePressed;
            GlobalBlockerObserver.Instance?.RemoveBlocker(gameObject.GetInstanceID());
        }
    }
}
