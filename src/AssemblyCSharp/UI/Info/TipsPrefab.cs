/*
 * Shows one translated tip when the component starts, taking tips in order via a shared index on
 * the player options manager, then picking random ones once every tip has been shown.
 */
using Bravator.Core.GameData;
using Bravator.Core.Helpers;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using Utils;

public class TipsPrefab : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI tipsText;

    private void Start()
    {
        UpdateCurrentTips();
    }

    private void UpdateCurrentTips()
    {
        var allTips = GameDataManager.Instance.UiSettings.Tips;
        string currentTip;
        // The index only advances while in range, so it stops at the tip count.
        if (PlayerOptionsManager.Instance.CurrentTipsIndex < allTips.Length)
        {
            currentTip = allTips[PlayerOptionsManager.Instance.CurrentTipsIndex];
            PlayerOptionsManager.Instance.CurrentTipsIndex++;
        }
        else
        {
            // Next(n) returns 0 to n-1, always a valid index.
            currentTip = allTips[RandomHelper.TrueRnd.Next(allTips.Length)];
        }

        tipsText.text = currentTip.Translate();
    }
}
