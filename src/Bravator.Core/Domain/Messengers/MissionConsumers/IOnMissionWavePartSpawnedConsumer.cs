/*
 * Mission consumer given a WavePart once it has spawned.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionWavePartSpawnedConsumer : IMissionConsumer
    {
        void OnMissionWavePartSpawned(WavePart wavePart);
    }
}
