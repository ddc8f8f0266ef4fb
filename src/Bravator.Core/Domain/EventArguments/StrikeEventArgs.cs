/*
 * Pairs the damage details of a strike with the ITarget it hit; this class carries no EventCode of
 * its own.
 */
using System;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.EventArguments
{
    public class StrikeEventArgs : EventArgs
    {
        public IDamageInfo DamageInfo { get; }
        public ITarget Target { get; }

        public StrikeEventArgs(IDamageInfo damageInfo, ITarget target)
        {
            DamageInfo = damageInfo;
            Target = target;
        }
    }
}
