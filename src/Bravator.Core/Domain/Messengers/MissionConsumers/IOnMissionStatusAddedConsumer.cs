/*
 * Mission consumer given a Status when it is added.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionStatusAddedConsumer : IMissionConsumer
    {
        void OnStatusAdded(Status status);
    }
}
