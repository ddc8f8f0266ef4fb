/*
 * Mission consumer given the Castle that was added to the mission.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCastleAddedConsumer : IMissionConsumer
    {
        void OnMissionCastleAdded(Castle castle);
    }
}
