/*
 * Mission consumer given a Status after it is updated.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionStatusUpdatedConsumer : IMissionConsumer
    {
        void OnStatusUpdated(Status status);
    }
}
