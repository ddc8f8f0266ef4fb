/*
 * Mission consumer notified, without arguments, when a card is removed.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCardRemovedConsumer : IMissionConsumer
    {
        void OnCardRemove();
    }
}
