/*
 * Mission consumer given a WavePart once it is defeated.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionWavePartDefeatedConsumer : IMissionConsumer
    {
        void OnWavePartDefeated(WavePart wavePart);
    }
}
