/*
 * Warrior built from unit data and a position, passing true as the third argument of the base
 * constructor.
 */
using Bravator.Core.Domain.Units.DefaultWarriorBehaviour;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public class IllusionaryWarrior : BaseWarrior
    {
        public IllusionaryWarrior(BaseUnitModel data, Vector2 position) : base(data, position, true)
        {
        }
    }
}
