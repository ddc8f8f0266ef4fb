/*
 * Mission consumer given an int time delta when the wave spawn time changes.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionWaveSpawnTimeChangedConsumer : IMissionConsumer
    {
        void OnWaveSpawnTimeChanged(int timeDelta);
    }
}
