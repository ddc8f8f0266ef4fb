/*
 * The story mode of the encyclopedia shows story pages two per spread, with a sketch taken from
 * the left page. Init snapshots the story pages from GameDataManager and hands the spread index to
 * BaseInit. The base class works with CurrentDoublePageIndex and MaxDoublePageIndex, and
 * UpdateContent fills both pages and the sketch for the current spread.
 */
using System;
using System.Linq;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneEncyclopedia
{
    public class StoryPagesPrefab : BasePagesEncyclopediaState
    {
        private const int StoryPagesPerDoublePage = 2;
        
        [SerializeField] private StoryPagePrefab _leftStoryPagePrefab;
        [SerializeField] private StoryPagePrefab _rightStoryPagePrefab;
        [SerializeField] private Image _sketchImage;
        
        private StoryPageModel[] _storyPages;
        
        public override EncyclopediaModeType Type => EncyclopediaModeType.Story;
        public override EncyclopediaFilterType[] ActiveFilterTypes => null;
        
        protected override int MaxDoublePageIndex
        {
            get
            {
                // Index of the last spread. With 5 pages, 5/2=2 and remainder 1 gives 2, so the
                // last spread holds only a left page. With 4 pages the result is 2-1=1. With 0
                // pages the result is -1, clamped to 0.
                var result = _storyPages.Length / StoryPagesPerDoublePage;
                var maxDoublePageIndex = _storyPages.Length % StoryPagesPerDoublePage == 0
                    ? result - 1
                    : result;
                return maxDoublePageIndex < 0 ? 0 : maxDoublePageIndex;
            }
        }

        public IEncyclopediaState Init(int doublePageIndex)
        {
            _storyPages = GameDataManager.Instance.StoryPages.ToArray();

            gameObject.SetActive(true);
            
            return BaseInit(doublePageIndex);
        }

        public override void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
        {
            // Choosing any group other than Durandal leaves story mode for the cards state at
            // double page 0; Durandal stays here.
            if (groupType != EncyclopediaGroupType.Durandal)
            {
                EncyclopediaController.Instance.ChangeStateToCards(0);
            }
        }

        protected override void UpdateContent()
        {
            // The left page is indexed directly, so the spread must hold at least one page. The
            // right page uses ElementAtOrDefault and is null past the end, which StoryPagePrefab
            // renders as empty.
            var leftStoryPageModel = _storyPages[CurrentDoublePageIndex * StoryPagesPerDoublePage];
            var rightStoryPageModel = _storyPages.ElementAtOrDefault(CurrentDoublePageIndex * StoryPagesPerDoublePage + 1);

            UpdateStoryPages(leftStoryPageModel, rightStoryPageModel);
            UpdateSketch(leftStoryPageModel.SketchImage);
        }

        private void UpdateStoryPages(StoryPageModel leftStoryPageModel, StoryPageModel rightStoryPageModel)
        {
            _leftStoryPagePrefab.UpdateView(leftStoryPageModel, CurrentDoublePageIndex);
            _rightStoryPagePrefab.UpdateView(rightStoryPageModel, CurrentDoublePageIndex);
        }
        
        private void UpdateSketch(string sketchImage)
        {
            // A null or empty key hides the sketch; otherwise the sprite is loaded before the
            // image is shown.
            var sketchImageExists = !string.IsNullOrEmpty(sketchImage);

            if (sketchImageExists)
            {
                var sprite = AssetBundleLoader.GetSprite(sketchImage);
                _sketchImage.sprite = sprite;
            }

            _sketchImage.gameObject.SetActive(sketchImageExists);
        }
    }
}
