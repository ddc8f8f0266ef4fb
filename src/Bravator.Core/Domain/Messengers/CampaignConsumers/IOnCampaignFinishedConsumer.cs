/*
 * Campaign consumer notified when the campaign finishes.
 */
namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignFinishedConsumer : ICampaignConsumer
    {
        void OnCampaignFinished();
    }
}
