using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.DefaultWarriorBehaviour
{
    public class IllusionaryWarrior : BaseWarrior
    {
        public IllusionaryWarrior(BaseUnitModel data, Vector2 position) : base(data, position, true)
        {
        }
    }
}
