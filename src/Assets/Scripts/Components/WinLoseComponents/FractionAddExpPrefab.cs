/*
 * Shows a "+N" experience label and fades it in from transparent to opaque over the given time,
 * eased by SmoothStep.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class FractionAddExpPrefab : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _expText;
    [SerializeField] private CanvasGroup _canvasGroup;

    public void Show(float duration, int exp)
    {
        _expText.text = $"+{exp}";
        _canvasGroup.alpha = 0f;
        gameObject.SetActive(true);
        StartCoroutine(FadeIn(duration));
    }

    private IEnumerator FadeIn(float duration)
    {
        var time = 0f;

        while (time < duration)
        {
            _canvasGroup.alpha = Mathf.SmoothStep(0f, 1f, time / duration);
            yield return null;
            time += Time.deltaTime;
        }

        // The loop can end below full alpha, so the last step sets it exactly; a zero duration
        // skips the loop.
        _canvasGroup.alpha = 1f;
    }
}
