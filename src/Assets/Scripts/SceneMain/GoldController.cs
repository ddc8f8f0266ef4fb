/*
 * Keeps a TextMeshPro label showing the mission's current gold, refreshed whenever the mission
 * messenger reports a gold change.
 */
using Core;
using Bravator.Core.Domain.EventArguments;
using TMPro;
using UnityEngine;

namespace SceneMain
{
    public class GoldController : MonoBehaviour
    {
        public TextMeshProUGUI GoldLabel;

        public void Init()
        {
            // Shows the current value at once, because the event only reports later changes.
            UpdateGold();
            MissionEnvironment.MissionMessenger.OnGoldChanged += UpdateGold;
        }

        private void UpdateGold(object sender, GoldChangedEventArgs goldChangedEventArgs)
        {
            UpdateGold();
        }
        
        private void UpdateGold()
        {
            GoldLabel.text = MissionEnvironment.GoldService.CurrentGold.ToString();
        }
    }
}
