/*
 * Places an image entry on the story page grid from its cell position and shows the sprite named
 * in its "Image" setting at native size. For example, position (2,1) gives (2×cell width, −cell
 * height), because Y is negated so that rows run downward.
 */
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneEncyclopedia
{
    internal class StoryPageEntryImagePrefab : MonoBehaviour
    {
        [SerializeField] protected RectTransform _rectTransform;
        [SerializeField] private Image _sketchImage;

        public void Show(StoryPageEntryModel storyPageEntryModel)
        {
            _rectTransform.localPosition = new Vector2(storyPageEntryModel.Position.X * SceneMain.UiConstants.Encyclopedia.StoryPageEntryCellWidth,
                storyPageEntryModel.Position.Y * -SceneMain.UiConstants.Encyclopedia.StoryPageEntryCellHeight);

            var key = storyPageEntryModel.Settings["Image"];
            var sprite = AssetBundleLoader.GetSprite(key);
            _sketchImage.sprite = sprite;
            _sketchImage.SetNativeSize();
            gameObject.SetActive(true);
        }
    }
}
