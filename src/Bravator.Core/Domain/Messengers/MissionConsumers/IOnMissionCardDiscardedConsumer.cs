/*
 * Mission consumer given the Guid of a discarded mission card.
 */
using System;

namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCardDiscardedConsumer : IMissionConsumer
    {
        void OnMissionCardDiscarded(Guid missionCardId);
    }
}
