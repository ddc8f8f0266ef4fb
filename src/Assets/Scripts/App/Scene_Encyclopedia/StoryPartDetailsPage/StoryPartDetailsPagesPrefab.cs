/*
 * Shows one story part's image, title and lore. It is opened from a story card together with that
 * card's spread index, and Back returns to story mode at that same spread. Paging and filter
 * changes are not supported and throw. When the lore is missing or empty, a placeholder from
 * UiSettings is shown in the sealed font.
 */
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneEncyclopedia
{
    public class StoryPartDetailsPagesPrefab : BaseEncyclopediaState, IEncyclopediaState
    {
        [SerializeField] private TextMeshProUGUI _storyPartDetailsTitle;
        [SerializeField] private TextMeshProUGUI _storyPartDetailsLore;
        [SerializeField] private Image _storyPartDetailsCardImage;
        [SerializeField] private TMP_FontAsset _sealedFont;
        
        private StoryPartModel _selectedStoryPart;
        
        /// <summary>
        /// The lore font as set on the component, used whenever real lore is shown.
        /// </summary>
        private TMP_FontAsset _initialLoreFont;
        
        private int _previousModeDoublePageIndex;
        
        public EncyclopediaModeType Type => EncyclopediaModeType.StoryPartDetails;
        public override EncyclopediaFilterType[] ActiveFilterTypes => null;

        public string LeftPageCountText => string.Empty;
        public string RightPageCountText => string.Empty;

        public bool ShowPageUp => false;
        public bool ShowPageDown => false;

        public IEncyclopediaState Init(string storyPartCode, int previousModeDoublePageIndex) 
        {
            _selectedStoryPart = GameDataManager.Instance.StoryParts.GetItem(storyPartCode);
            _previousModeDoublePageIndex = previousModeDoublePageIndex;

            // Captured only on the first Init, before UpdateView can swap in _sealedFont, so later
            // calls never record the sealed font as the original.
            if (_initialLoreFont == null)
            {
                _initialLoreFont = _storyPartDetailsLore.font;
            }

            UpdateView();
            
            gameObject.SetActive(true);

            return this;
        }

        public void PageUp()
        {
            throw new System.NotSupportedException();
        }
        
        public void PageDown()
        {
            throw new System.NotSupportedException();
        }

        public void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
        {
            throw new System.NotSupportedException();
        }

        public override void Back()
        {
            EncyclopediaController.Instance.ChangeStateToStory(_previousModeDoublePageIndex);
        }

        private void UpdateView()
        {
            _storyPartDetailsCardImage.sprite = AssetBundleLoader.GetSprite(_selectedStoryPart.Image);
            _storyPartDetailsTitle.text = LocalizationDataManager.Translate(_selectedStoryPart.TitleTranslation);
            
            var isEmptyLore = false;
            // The placeholder is used both when no translation exists and when the translation is
            // empty; for example, a key without a translation shows the UiSettings text in
            // _sealedFont.
            if (!LocalizationDataManager.TryTranslate(_selectedStoryPart.LoreTranslation, out var lore) ||
                string.IsNullOrEmpty(lore))
            {
                lore = GlobalScope.GameDataManager.UiSettings.EncyclopediaEmptyLoreTextPaste;
                isEmptyLore = true;
            }
           
            _storyPartDetailsLore.text = lore;
            _storyPartDetailsLore.font = isEmptyLore ? _sealedFont : _initialLoreFont;
        }
    }
}
