/*
 * Mission consumer given the grid Point of a newly blocked location.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionLocationBlockedConsumer : IMissionConsumer
    {
        void OnLocationBlocked(Point location);
    }
}
