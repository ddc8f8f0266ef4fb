/*
 * Mission consumer that MissionMessenger.MissionInitialised calls when the mission initialises.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionInitConsumer : IMissionConsumer
    {
        void OnMissionInit();
    }
}
