/*
 * Reports damage dealt to an attack target: the target, the integer Damage amount and the Element
 * used, all stored as given without validation.
 */
using System;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.EventArguments
{
    public class EntityDamagedEventArgs : EventArgs
    {
        public IAttackTarget AttackTarget { get; }
        public int Damage { get; }
        public Element Element { get; }

        public EntityDamagedEventArgs(IAttackTarget attackTarget, int damage, Element element)
        {
            AttackTarget = attackTarget;
            Damage = damage;
            Element = element;
        }
    }
}
