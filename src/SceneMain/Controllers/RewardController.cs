/*
 * Offers a card reward after each defeated wave: when the game settings enable wave rewards, it
 * builds a Reward from the default wave reward code and the current mission and campaign services,
 * then opens the card selection window with it.
 */
using Core;
using static Core.MissionEnvironment;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using SceneMain.Windows;
using UnityEngine;

namespace SceneMain
{
    public class RewardController : MonoBehaviour
    {
        public void Awake()
        {
            MissionMessenger.OnWaveDefeated += OnWaveDefeated;
        }
        
        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs eventArgs)
        {
            if (!GameDataManager.Instance.Settings.WaveRewardEnabled)
            {
                return;
            }
            
            var defaultWaveRewardCode = GameDataManager.Instance.Settings.DefaultWaveRewardCode;
            ICampaignService campaignService = CampaignEnvironment.CampaignService;
            // A new Reward is built on every wave defeat, so each defeat produces its own offer.
            var reward = new Reward(defaultWaveRewardCode, MissionEnvironment.PlayerDeckService, MissionEnvironment.MissionDataManager, campaignService, GameDataManager.Instance, null);
            CardSelectWindow.Instance.Show(reward, true, true);
        }
    }
}
