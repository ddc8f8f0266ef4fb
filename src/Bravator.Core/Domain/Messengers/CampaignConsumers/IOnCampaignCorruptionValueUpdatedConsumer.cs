/*
 * Campaign consumer notified when the corruption value is updated.
 */
namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignCorruptionValueUpdatedConsumer : ICampaignConsumer
    {
        void OnCorruptionValueUpdated();
    }
}
