/*
 * Animates a fraction's experience gain over 1.75 seconds. The title shows the translated fraction
 * name, the count shows the experience reached so far plus the green remainder still to come, and
 * the slider fills toward the end value.
 */
using System.Collections;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FractionExperienceProgressBarPrefab : MonoBehaviour
{
    private const float AnimationTime = 1.75f;

    [SerializeField] private TextMeshProUGUI _fractionTitle;
    [SerializeField] private TextMeshProUGUI _experienceCount;
    [SerializeField] private Slider _progress;

    public void ShowProgress(int startExp, int endExp, string fractionCode)
    {
        var fraction = GameDataManager.Instance.Fractions.GetItem(fractionCode);
        _fractionTitle.text = LocalizationDataManager.Translate(fraction.TitleKey);
        gameObject.SetActive(true);
        StartCoroutine(ExperienceProgressAnimation(startExp, endExp));
    }

    private IEnumerator ExperienceProgressAnimation(int startExp, int endExp)
    {
        var increment = endExp - startExp;
        var time = 0f;

        while (time < AnimationTime)
        {
            // The remainder shrinks from the whole gain to 0. For a gain from 100 to 150, halfway
            // through the remainder is 25 and the text reads "125 + 25".
            var visualIncrement = Mathf.RoundToInt(Mathf.Lerp(increment, 0, time / AnimationTime));
            ShowExperience(endExp - visualIncrement, visualIncrement, endExp);
            yield return null;
            time += Time.deltaTime;
        }

        ShowExperience(endExp, 0, endExp);
    }

    private void ShowExperience(int experience, int increment, int endExp)
    {
        _experienceCount.text = increment > 0
            ? $"{experience} + <color=green>{increment}</color>"
            : $"{experience}";
        // The fill is experience over endExp, so it reaches 1 at the end; an endExp of 0 or less
        // is shown full instead of being divided by.
        _progress.value = endExp > 0 ? (float) experience / endExp : 1f;
    }
}
