/*
 * Shows a camp card's draft image and turns a green selection outline on or off for each highlight
 * component under the object, inactive children included.
 */
using Bravator.Core.Domain.Cards;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using Utils.UtilComponents;

namespace SceneMain.Prefabs
{
    public class CampDraftPrefab : MonoBehaviour
    {
        public SpriteRenderer Image;

        private readonly System.Lazy<List<BuildingHighlightComponent>> _selectableImages;

        public CampDraftPrefab()
        {
            // Lazy defers the child search until a highlight method first runs; components added
            // after that are not picked up.
            _selectableImages = new System.Lazy<List<BuildingHighlightComponent>>(() => gameObject.GetComponentsInChildren<BuildingHighlightComponent>(true).ToList());
        }

        public void Init(ICardData card)
        {
            var image = card.SpawnObjectCampData.DraftImage;
            Image.sprite = AssetBundleLoader.GetSprite(image);

            HighlightDraftOn();
        }

        public void HighlightDraftOn()
        {
            foreach (var img in _selectableImages.Value)
            {
                img.TurnSelectedEffectOn(OutlineChannels.Green);
            }
        }

        public void HighlightDraftOff()
        {
            foreach (var img in _selectableImages.Value)
            {
                img.TurnSelectedEffectOff();
            }
        }
    }
}
