/*
 * Warrior-based monster unit that also keeps a reference to an attack wonder. It passes false to
 * the base flag that Warrior passes as true, and assigns Squad itself.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultWarriorBehaviour;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.Monster
{
    public class MonsterUnit : BaseWarrior
    {
        public MonsterUnit(BaseUnitModel data, Vector2 position, ISquad squad, IWonder attackWonder) : base(data, position, false)
        {
            Squad = squad;
            AttackWonder = attackWonder;
        }

        public IWonder AttackWonder { get; }
    }
}
