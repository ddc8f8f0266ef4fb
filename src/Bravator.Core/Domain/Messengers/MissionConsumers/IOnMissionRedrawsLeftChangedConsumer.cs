/*
 * Mission consumer given an int difference when the redraws left change.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionRedrawsLeftChangedConsumer : IMissionConsumer
    {
        void OnRedrawsLeftChanged(int difference);
    }
}
