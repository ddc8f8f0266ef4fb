/*
 * Shows a boreal level number and a progress bar of experience within that level. The bar is built
 * from the level table's ExperienceFrom thresholds, in their stored order, around the level that
 * BorealHelper returns.
 */
using System.Linq;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.GameData;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(ProgressBarPrefab))]
public class ExperienceBarPrefab : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _levelText;

    [SerializeField]
    private ProgressBarPrefab _progressBar;

    public void ShowBorealExperience(int experience)
    {
        var levels = GameDataManager.Instance.BorealLevels.Items.Values.ToArray();

        var result = BorealHelper.GetLevel(experience, GameDataManager.Instance, out _);

        // At level 1 the bar shows raw experience out of level 1's threshold.
        if (result == 1)
        {
            var boreal = levels[result - 1];
            UpdateViewInner(experience, boreal.ExperienceFrom, result);
        }
        else if (result > levels.Length)
        {
            // When the level number exceeds the table length, the bar reuses the span between the
            // last two entries. With thresholds 0, 100, 250 and level 4, it shows experience minus
            // 100 out of 150.
            var prevboreal = levels[result - 2];
            var prev2boreal = levels[result - 3];
            UpdateViewInner(experience - prev2boreal.ExperienceFrom, prevboreal.ExperienceFrom - prev2boreal.ExperienceFrom, result);
        }
        else
        {
            // Otherwise the bar shows progress from the previous level's threshold to this
            // level's. With thresholds 0, 100, 250 at level 2, it shows experience out of 100.
            var mainboreal = levels[result - 1];
            var prevboreal = levels[result - 2];
            UpdateViewInner(experience - prevboreal.ExperienceFrom, mainboreal.ExperienceFrom - prevboreal.ExperienceFrom, result);
        }
    }

    private void UpdateViewInner(int? value, int? maxValue, int level)
    {
        _progressBar.UpdateProgressBar(value, maxValue);
        _levelText.text = level.ToString();
    }
}
