/*
 * Fills one story page from its model. Each entry becomes a story-part card for the four vertical
 * and horizontal layouts, or an image entry for Image. Both containers sit under this page's
 * transform and are cleared on every UpdateView, so a null model or a null entry list leaves the
 * page empty.
 */
using System;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Containers;
using UnityEngine;

namespace SceneEncyclopedia
{
    public class StoryPagePrefab : MonoBehaviour
    {
        [SerializeField] private StoryPageEntryStoryPartPrefab _entryStoryPartPrefab;
        [SerializeField] private StoryPageEntryImagePrefab _entryImagePrefab;
        
        private ObjectContainer<StoryPageEntryStoryPartPrefab> _partsEntriesContainer;
        private ObjectContainer<StoryPageEntryImagePrefab> _imageEntriesContainer;

        private void Awake()
        {
            // Created in Awake, so UpdateView relies on Awake having run first.
            _partsEntriesContainer = new ObjectContainer<StoryPageEntryStoryPartPrefab>(transform);
            _imageEntriesContainer = new ObjectContainer<StoryPageEntryImagePrefab>(transform);
        }

        public void UpdateView(StoryPageModel storyPageModel, int currentDoublePageIndex)
        {
            _partsEntriesContainer.Clear();
            _imageEntriesContainer.Clear();

            // A null model is expected for the right page when the last spread has only one page;
            // it is rendered blank.
            if (storyPageModel?.StoryPageEntries == null)
            {
                return;
            }

            foreach (var storyPageEntryModel in storyPageModel.StoryPageEntries)
            {
                switch (storyPageEntryModel.Type)
                {
                    case StoryPageEntryType.Vertical:
                    case StoryPageEntryType.Horizontal:
                    case StoryPageEntryType.VerticalTransposed:
                    case StoryPageEntryType.HorizontalTransposed:
                        // The spread index goes to each card so the details view can return to
                        // this spread.
                        _partsEntriesContainer.ActivateItem(() => Instantiate(_entryStoryPartPrefab), transform)
                            .Init(storyPageEntryModel, currentDoublePageIndex);
                        
                        break;

                    case StoryPageEntryType.Image:
                        _imageEntriesContainer.ActivateItem(() => Instantiate(_entryImagePrefab), transform)
                            .Show(storyPageEntryModel);
                        
                        break;
                    
                    default:
                        // An unknown entry type throws partway through the loop, after the earlier
                        // entries have already been activated.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
