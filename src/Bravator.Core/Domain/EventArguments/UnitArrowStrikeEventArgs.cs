/*
 * Describes a damaging arrow shot by a unit under MissionEvent.UnitArrowStrike: the arrow damage
 * details, the ITarget hit, and the shooter's UnitType and Direction. Apart from the info type it
 * has the same shape as UnitArrowHealEventArgs.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class UnitArrowStrikeEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.UnitArrowStrike;

        public IArrowDamageInfo DamageInfo { get; }
        public ITarget Target { get; }
        public UnitType UnitType { get; }
        public Direction UnitDirection { get; }

        public UnitArrowStrikeEventArgs(IArrowDamageInfo damageInfo, ITarget target, UnitType unitType, Direction unitDirection)
        {
            DamageInfo = damageInfo;
            Target = target;
            UnitType = unitType;
            UnitDirection = unitDirection;
        }
    }
}
