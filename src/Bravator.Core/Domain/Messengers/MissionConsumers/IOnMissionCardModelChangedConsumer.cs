/*
 * Mission consumer notified, without arguments, when a card model changes.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCardModelChangedConsumer : IMissionConsumer
    {
        void OnMissionCardModelChanged();
    }
}
