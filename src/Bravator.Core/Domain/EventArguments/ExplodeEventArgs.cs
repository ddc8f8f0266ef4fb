/*
 * Describes an explosion under MissionEvent.ExplosionDamage: a single IDamageInfo applies to every
 * point in Locations. The array is kept by reference, so later changes to it by the sender show
 * through.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class ExplodeEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.ExplosionDamage;

        public IDamageInfo DamageInfo { get; }
        public Point[] Locations { get; }

        public ExplodeEventArgs(IDamageInfo damageInfo, Point[] locations)
        {
            DamageInfo = damageInfo;
            Locations = locations;
        }
    }
}
