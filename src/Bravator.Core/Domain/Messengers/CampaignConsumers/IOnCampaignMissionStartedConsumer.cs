/*
 * Campaign consumer that CampaignMessenger.MissionStarted calls when a mission starts.
 */
namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignMissionStartedConsumer : ICampaignConsumer
    {
        void OnMissionStarted();
    }
}
