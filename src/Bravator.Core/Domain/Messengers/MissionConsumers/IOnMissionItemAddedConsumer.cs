/*
 * Mission consumer given the type string of an added item.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionItemAddedConsumer : IMissionConsumer
    {
        void OnItemAdded(string itemType);
    }
}
