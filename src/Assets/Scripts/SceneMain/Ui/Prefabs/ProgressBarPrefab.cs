/*
 * Drives a slider and a "value/max" caption from nullable counts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarPrefab : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;

    [SerializeField]
    private TextMeshProUGUI _text;

    public void UpdateProgressBar(int? value, int? maxValue)
    {
        // Both values must be present. If either is null, the bar and its text keep their previous
        // state.
        if (value.HasValue && maxValue.HasValue)
        {
            _slider.minValue = 0;
            _slider.maxValue = maxValue.Value;
            _slider.value = value.Value;
            UpdateText();
        }
    }

    private void UpdateText()
    {
        _text.text = $"{_slider.value}/{_slider.maxValue}";
    }
}
