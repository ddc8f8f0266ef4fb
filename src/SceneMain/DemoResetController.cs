/*
 * Resets an idle demo. While a campaign exists, Update counts down by frame time; once the time
 * drops below zero, it abandons the run and switches to the menu. Each played card restarts the
 * countdown from DemoResetTimeSec. The class is not a MonoBehaviour, so its owner must call Update
 * every frame.
 */
using Bravator.Core.Domain.EventArguments;
using Enums;
using Bravator.Core.GameData;
using UnityEngine;

namespace SceneMain
{
    public class DemoResetController
    {
        private float _timeToResetLeft;
        
        public DemoResetController()
        {
            Core.MissionEnvironment.MissionMessenger.OnCardPlayed += OnCardPlayed;
            ResetTimer();
        }

        public void Update()
        {
            // With no campaign the timer is frozen, not reset.
            if (Core.CampaignEnvironment.CampaignService.Campaign == null)
            {
                return;
            }
            
            // For example, with a setting of 60, about 60 seconds without a card being played
            // triggers the reset.
            _timeToResetLeft -= Time.deltaTime;
            if (_timeToResetLeft < 0)
            {
                Core.CampaignEnvironment.CampaignService.AbandonRun();
                SceneStateController.Instance.ChangeScene(SceneState.Menu);
            }
        }
        
        private void ResetTimer()
        {
            _timeToResetLeft = GameDataManager.Instance.Settings.DemoResetTimeSec;
        }
        
        private void OnCardPlayed(object sender, CardPlayedEventArgs e)
        {
            ResetTimer();
        }
    }
}
