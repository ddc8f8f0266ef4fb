/*
 * Replaces the text with the translation of LocalizationKey once, in Start. A null or empty key
 * leaves the existing text, and later changes to the key are not applied.
 */
using Bravator.Core.LocalizationData;
using UnityEngine;
using TMPro;


[RequireComponent(typeof(TextMeshProUGUI))]
public class TextProLocalizationComponent : MonoBehaviour
{
    private TextMeshProUGUI _text;
    public string LocalizationKey;

    private void Start()
    {
        _text = GetComponent<TextMeshProUGUI>();
        if (!string.IsNullOrEmpty(LocalizationKey))
        {
            _text.text = LocalizationDataManager.Translate(LocalizationKey);
        }
    }
}
