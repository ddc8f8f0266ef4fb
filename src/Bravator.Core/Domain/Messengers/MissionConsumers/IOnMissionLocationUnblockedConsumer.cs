/*
 * Mission consumer given the grid Point of a newly unblocked location.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionLocationUnblockedConsumer : IMissionConsumer
    {
        void OnLocationUnblocked(Point location);
    }
}
