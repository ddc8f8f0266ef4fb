/*
 * Resolves a border code to a set of eight border sprites, four lines and four corner dots. Each
 * set is kept in a static cache so that later requests for the same code reuse the sprites already
 * loaded. On a miss, BordersCache looks up the BorderModel in game data and builds a
 * BorderSpriteSet from it.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Caches
{
    /// <summary>
    /// Holds sprites loaded once in the constructor; the properties cannot be changed afterwards.
    /// </summary>
    public class BorderSpriteSet
    {
        public Sprite TopLine { get; }
        public Sprite LeftLine { get; }
        public Sprite BottomLine { get; }
        public Sprite RightLine { get; }
        public Sprite Rotation0Dot { get; }
        public Sprite Rotation90Dot { get; }
        public Sprite Rotation180Dot { get; }
        public Sprite Rotation270Dot { get; }

        /// <summary>
        /// Every sprite comes from AssetBundleLoader.GetSprite, fed from the model's LineImages
        /// keyed by Direction and DotImages keyed by Rotation. The model therefore needs entries
        /// for all four directions and all four rotations.
        /// </summary>
        public BorderSpriteSet(BorderModel influenceZoneBorderModel)
        {
            TopLine = AssetBundleLoader.GetSprite(influenceZoneBorderModel.LineImages[Direction.Top], false);
            LeftLine = AssetBundleLoader.GetSprite(influenceZoneBorderModel.LineImages[Direction.Right], false);
            BottomLine = AssetBundleLoader.GetSprite(influenceZoneBorderModel.LineImages[Direction.Bottom], false);
            RightLine = AssetBundleLoader.GetSprite(influenceZoneBorderModel.LineImages[Direction.Left], false);
            Rotation0Dot = AssetBundleLoader.GetSprite(influenceZoneBorderModel.DotImages[Rotation.Rotation0], false);
            Rotation90Dot = AssetBundleLoader.GetSprite(influenceZoneBorderModel.DotImages[Rotation.Rotation90], false);
            Rotation180Dot = AssetBundleLoader.GetSprite(influenceZoneBorderModel.DotImages[Rotation.Rotation180], false);
            Rotation270Dot = AssetBundleLoader.GetSprite(influenceZoneBorderModel.DotImages[Rotation.Rotation270], false);
        }
    }

    public static class BordersCache
    {
        /// <summary>
        /// Static, so the cache is shared by every caller and lasts for the app domain's lifetime;
        /// entries are never removed.
        /// </summary>
        private static readonly Dictionary<string, BorderSpriteSet> _borderSpriteSets = new Dictionary<string, BorderSpriteSet>();
        
        public static BorderSpriteSet GetBorderSpriteSet(string borderCode)
        {
            // On a miss the set is fully built before it is stored, so a failing model lookup or
            // sprite load leaves nothing cached.
            if (!_borderSpriteSets.TryGetValue(borderCode, out var borderSpriteSet))
            {
                borderSpriteSet = new BorderSpriteSet(Bravator.Core.GameData.GameDataManager.Instance.Borders.GetItem(borderCode));
                _borderSpriteSets.Add(borderCode, borderSpriteSet);
            }

            return borderSpriteSet;
        }
    }
}
