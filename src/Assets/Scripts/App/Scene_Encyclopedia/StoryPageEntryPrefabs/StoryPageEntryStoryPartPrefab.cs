/*
 * A story-part card on a story page. It sizes and places itself on the page grid and shows sealed
 * or unsealed art and text. It displays an exclamation mark while the part still needs revealing,
 * scales up on hover, and opens the details state on click. Awake caches the original fonts and
 * builds the hover scaler from UiSettings; Init reads the part code and lays out the card.
 * Unsealed parts are revealed on hover, on the details click and when the card is disabled.
 * TryUpdateExclamationMark reports whether the mark changed so the controller can refresh the
 * story tab's mark.
 */
using System;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Components;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace SceneEncyclopedia
{
    public class StoryPageEntryStoryPartPrefab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] protected RectTransform _rectTransform;
        [SerializeField] private Image _cardImage;
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TMP_FontAsset _sealedFont;
        [SerializeField] private GridLayoutGroup _gridLayoutGroup;
        [SerializeField] private GameObject _exclamationMark;
        [SerializeField] private Button _showDetailsButton;

        private string _storyPartCode;
        private TMP_FontAsset _initialTitleFont;
        private TMP_FontAsset _initialDescriptionFont;
        private LerpTransformScaler _lerpTransformScaler;
        private int _doublePageIndex;

        private void Awake()
        {
            // Original fonts are kept so that a card which showed a sealed part can restore them
            // when it later shows an unsealed one.
            _initialTitleFont = _title.font;
            _initialDescriptionFont = _description.font;

            var cardSizeApproachRate = GlobalScope.GameDataManager.UiSettings.StoryPageEntryCardScaleLerpSpeed;
            var standardSize = GlobalScope.GameDataManager.UiSettings.StoryPageEntryCardStandardSize;
            var selectSize = GlobalScope.GameDataManager.UiSettings.StoryPageEntryCardSelectSize;

            // Only the card image's transform is scaled, not the entry's own rect.
            _lerpTransformScaler = new LerpTransformScaler(_cardImage.transform,
                standardSize, selectSize, cardSizeApproachRate);

            _showDetailsButton.onClick.AddListener(OnShowDetailsButtonClick);
        }

        public void Init(StoryPageEntryModel storyPageEntryModel, int doublePageIndex)
        {
            // The model's Settings must hold a "StoryPartCode" key.
            _storyPartCode = storyPageEntryModel.Settings["StoryPartCode"];
            _doublePageIndex = doublePageIndex;

            SetTransform(storyPageEntryModel.Type, storyPageEntryModel.Position.X, storyPageEntryModel.Position.Y);
            SetGridStartCorner(storyPageEntryModel.Type);

            UpdateView();

            // Snaps straight to standard size so a reused card does not start at its hover size.
            _lerpTransformScaler.SetStandardScale();

            gameObject.SetActive(true);
        }

        private void Update()
        {
            // Moves the scale toward the current target by the frame's deltaTime.
            _lerpTransformScaler?.LerpTransformScale(Time.deltaTime);
        }

        public void SetTransform(StoryPageEntryType type, int x, int y)
        {
            var xOffset = SceneMain.UiConstants.Encyclopedia.StoryPageEntryCellWidth;
            var yOffset = SceneMain.UiConstants.Encyclopedia.StoryPageEntryCellHeight;

            // For example, Vertical at (1,2) is placed at (w, −2h) with size w×2h, while
            // Horizontal gets 2w×h. Any other type keeps its previous size.
            _rectTransform.localPosition = new Vector2(x * xOffset, y * -yOffset);
            switch (type)
            {
                case StoryPageEntryType.Vertical:
                case StoryPageEntryType.VerticalTransposed:
                    _rectTransform.sizeDelta = new Vector2(xOffset, yOffset * 2);
                    break;
                
                case StoryPageEntryType.Horizontal:
                case StoryPageEntryType.HorizontalTransposed:
                    _rectTransform.sizeDelta = new Vector2(xOffset * 2, yOffset);
                    break;
                default:
                    break;
            }
        }

        public void SetGridStartCorner(StoryPageEntryType type)
        {
            // Horizontal and VerticalTransposed fill from the lower right, while Vertical and
            // HorizontalTransposed fill from the upper left. Other types leave the corner
            // unchanged.
            switch (type)
            {
                case StoryPageEntryType.Horizontal:
                case StoryPageEntryType.VerticalTransposed:
                    _gridLayoutGroup.startCorner = GridLayoutGroup.Corner.LowerRight;
                    break;

                case StoryPageEntryType.HorizontalTransposed:
                case StoryPageEntryType.Vertical:
                    _gridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
                    break;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Sealed parts ignore hover completely: there is no reveal and no scale-up.
            if (GlobalScope.StoryProgressService.IsSealed(_storyPartCode))
            {
                return;
            }
            
            GlobalScope.StoryProgressService.Reveal(_storyPartCode);

            // The controller is asked to refresh only when this card's mark actually toggled.
            if (TryUpdateExclamationMark())
            {
                EncyclopediaController.Instance.UpdateStoryExclamationMark();
            }
            
            _lerpTransformScaler.SetSelectTargetScale();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _lerpTransformScaler.SetStandardTargetScale();
        }

        private void UpdateView()
        {
            var storyPartData = GameDataManager.Instance.StoryParts.GetItem(_storyPartCode);
            var isSealed = GlobalScope.StoryProgressService.IsSealed(_storyPartCode);
            // A sealed part shows the locked image and English text in _sealedFont. An unsealed
            // part shows the normal image and localised text in the cached original fonts.
            var image = isSealed ? storyPartData.ImageLocked : storyPartData.Image;

            _cardImage.sprite = AssetBundleLoader.GetSprite(image);
            _title.font = isSealed ? _sealedFont : _initialTitleFont;
            _title.text = isSealed
                ? LocalizationDataManager.TranslateToEnglish(storyPartData.TitleTranslation)
                : LocalizationDataManager.Translate(storyPartData.TitleTranslation);
            _description.font = isSealed ? _sealedFont : _initialDescriptionFont;
            _description.text = isSealed
                ? LocalizationDataManager.TranslateToEnglish(storyPartData.DescriptionTranslation)
                : LocalizationDataManager.Translate(storyPartData.DescriptionTranslation);

            TryUpdateExclamationMark();
        }

        private bool TryUpdateExclamationMark()
        {
            // Sets the mark to match NeedsReveal and returns true only on a change. For example, a
            // visible mark after Reveal makes NeedsReveal false, so the mark is hidden and the
            // method returns true.
            var needsReveal = GlobalScope.StoryProgressService.NeedsReveal(_storyPartCode);
            
            if (_exclamationMark.activeSelf != needsReveal)
            {
                _exclamationMark.SetActive(needsReveal);
                return true;
            }

            return false;
        }

        private void OnShowDetailsButtonClick()
        {
            // Clicking a sealed part does nothing except reset the scale.
            if (!GlobalScope.StoryProgressService.IsSealed(_storyPartCode))
            {
                GlobalScope.StoryProgressService.Reveal(_storyPartCode);
                
                EncyclopediaController.Instance.ChangeStateToStoryPartDetails(_storyPartCode, _doublePageIndex);
            }

            // The scale is reset at once, without lerping, on every click.
            _lerpTransformScaler.SetStandardScale();
        }

        private void OnDisable()
        {
            // Disabling the card reveals its part if it is unsealed. The code is then cleared, so
            // a second disable without a new Init reveals nothing.
            if (_storyPartCode != null && !GlobalScope.StoryProgressService.IsSealed(_storyPartCode))
            {
                GlobalScope.StoryProgressService.Reveal(_storyPartCode);
            }

            _storyPartCode = null;
        }
    }
}
