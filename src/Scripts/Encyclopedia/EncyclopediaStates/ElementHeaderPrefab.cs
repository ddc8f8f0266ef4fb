/*
 * Draws one element label of the elements table: UpdateView moves it to the given local position,
 * then looks up the element's model once and uses it for both the tinted icon, loaded from an
 * asset bundle by the model's TooltipImage, and the localized, coloured title.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SceneEncyclopedia
{
    public class ElementHeaderPrefab : MonoBehaviour
    {
        [SerializeField] private Image _elementIcon;
        [SerializeField] private TextMeshProUGUI _elementCodeText;

        public void UpdateView(float xPosition, float yPosition, ElementCode elementCode)
        {
            // The two-argument Vector3 constructor leaves z at 0.
            transform.localPosition = new Vector3(xPosition, yPosition);

            var elementModel = Bravator.Core.GameData.GameDataManager.Instance.Elements.GetItem(elementCode);
            UpdateImage(elementModel);
            UpdateText(elementModel);
        }

        private void UpdateImage(ElementModel elementModel)
        {
            _elementIcon.sprite = Utils.AssetBundleLoader.GetSprite(elementModel.TooltipImage);
            _elementIcon.color = elementModel.Color;
        }

        private void UpdateText(ElementModel elementModel)
        {
            _elementCodeText.text = Bravator.Core.LocalizationData.LocalizationDataManager.Translate(elementModel.TitleTranslation);
            _elementCodeText.color = elementModel.FontColor;
        }
    }
}
