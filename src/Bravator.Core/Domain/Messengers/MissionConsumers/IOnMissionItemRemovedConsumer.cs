/*
 * Mission consumer given the type string of a removed item.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionItemRemovedConsumer : IMissionConsumer
    {
        void OnItemRemoved(string itemType);
    }
}
