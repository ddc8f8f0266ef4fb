/*
 * Shows a perk's image, or an empty-perk placeholder, on a sprite renderer and switches its game
 * object on or off.
 */
using Bravator.Core.GameData;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class RuneIndicator : MonoBehaviour
    {
        public SpriteRenderer RuneImage;

        public void UpdateView()
        {
            RuneImage.sprite = AssetBundleLoader.GetSprite("perk_empty");

            gameObject.SetActive(true);
        }

        public void UpdateView(string perkCode)
        {
            // The perk code must exist in the game data perks; the Image of that perk model names
            // the sprite to load.
            var perkModel = GameDataManager.Instance.Perks.GetItem(perkCode);
            RuneImage.sprite = AssetBundleLoader.GetSprite(perkModel.Image);
            gameObject.SetActive(true);
        }

        public void Clear()
        {
            // Resets the sprite to the empty placeholder and then hides the object; UpdateView
            // switches it on just before it is switched off.
            UpdateView();
            gameObject.SetActive(false);
        }
    }
}
