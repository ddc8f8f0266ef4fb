/*
 * Reports an attack target killed outright under MissionEvent.EntityInstantlyKilled; unlike
 * EntityDamagedEventArgs it carries no damage amount or element, only the target.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class EntityInstantlyKilledEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.EntityInstantlyKilled;

        public IAttackTarget AttackTarget { get; }

        public EntityInstantlyKilledEventArgs(IAttackTarget attackTarget)
        {
            AttackTarget = attackTarget;
        }
    }
}
