/*
 * Mission consumer given the new Castle and the ids of the castles that were united.
 */
using System;

namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionCastlesUnitedConsumer : IMissionConsumer
    {
        void OnMissionCastlesUnited(Castle newCastle, Guid[] castleIds);
    }
}
