/*
 * Campaign consumer notified, without arguments, when a card is added.
 */
namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignCardAddedConsumer : ICampaignConsumer
    {
        void OnCardAdded();
    }
}
