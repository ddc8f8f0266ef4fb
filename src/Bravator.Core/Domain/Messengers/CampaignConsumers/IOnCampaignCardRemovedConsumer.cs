/*
 * Campaign consumer notified, without arguments, when a card is removed.
 */
namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignCardRemovedConsumer : ICampaignConsumer
    {
        void OnCardRemoved();
    }
}
