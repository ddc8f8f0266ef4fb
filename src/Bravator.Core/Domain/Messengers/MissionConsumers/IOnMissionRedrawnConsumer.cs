/*
 * Mission consumer given a list of static card ids when the mission redraws.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionRedrawnConsumer : IMissionConsumer
    {
        void OnMissionRedraw(List<Guid> staticCardIds);
    }
}
