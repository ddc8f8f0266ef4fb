/*
 * Mirrors a quest line's current and required counts on a progress bar, and shows the bar only
 * while the quest is in progress. Init stores the quest line, subscribes to its count and state
 * events, then draws the current counts, icon and state itself.
 */
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using System;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class QuestProgressBarWatcherPrefab : MonoBehaviour
{
    [SerializeField]
    private ProgressBarPrefab _progressBar;

    [SerializeField]
    private Image _questIcon;

    private IQuestLine _questLine;

    public void Init(IQuestLine questLine)
    {
        _questLine = questLine;

        questLine.OnQuestCurrentCountUpdated += this.QuestKeeper_OnQuestCurrentCountUpdated;
        questLine.OnQuestKeeperStateChanged += UpdateState;

        _progressBar.UpdateProgressBar(_questLine.QuestCurrentCount, _questLine.QuestRequiredCount);
        _questIcon.sprite = AssetBundleLoader.GetSprite(_questLine.QuestIconName);
        UpdateState(questLine.State);
    }

    /// <summary>
    /// Re-reads both counts from the stored quest line rather than from the event arguments.
    /// </summary>
    private void QuestKeeper_OnQuestCurrentCountUpdated(object sender, EventArgs e)
    {
        _progressBar.UpdateProgressBar(_questLine.QuestCurrentCount, _questLine.QuestRequiredCount);
    }

    private void UpdateState(QuestKeeperState state)
    {
        // Hides the bar for every state except Progress.
        _progressBar.gameObject.SetActive(state == QuestKeeperState.Progress);
    }
}
