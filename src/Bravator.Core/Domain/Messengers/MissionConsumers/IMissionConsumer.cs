/*
 * Marker base for consumers that MissionMessenger registers and sends to by type.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IMissionConsumer : IConsumer
    {
    }
}
