/*
 * Camp warrior built on BaseWarrior. It passes true to the base flag that MonsterUnit passes as
 * false, and assigns its squad itself.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using Bravator.Core.Domain.Units.DefaultWarriorBehaviour;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public class Warrior : BaseWarrior, ICampUnit
    {
        public Warrior(BaseUnitModel data, Vector2 position, ISquad squad) : base(data, position, true)
        {
            Squad = squad;
        }
    }
}
