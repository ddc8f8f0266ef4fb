/*
 * Describes a healing arrow shot by a unit under MissionEvent.UnitArrowHeal: the heal details, the
 * target, and the shooting unit's type and facing direction. It mirrors UnitArrowStrikeEventArgs,
 * with IArrowHealInfo in place of IArrowDamageInfo.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class UnitArrowHealEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.UnitArrowHeal;

        public IArrowHealInfo HealInfo { get; }
        public ITarget Target { get; }
        public UnitType UnitType { get; }
        public Direction UnitDirection { get; }

        public UnitArrowHealEventArgs(IArrowHealInfo healInfo, ITarget target, UnitType unitType, Direction unitDirection)
        {
            HealInfo = healInfo;
            Target = target;
            UnitType = unitType;
            UnitDirection = unitDirection;
        }
    }
}
