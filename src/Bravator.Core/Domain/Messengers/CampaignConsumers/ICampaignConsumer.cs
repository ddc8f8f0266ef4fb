/*
 * Marker base for consumers that CampaignMessenger registers and sends to by type.
 */
namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
    public interface ICampaignConsumer : IConsumer
    {
    }
}
