/*
 * A regular boss with no behavior of its own beyond what its base constructor sets up.
 */
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BossWizdomiac
{
    public class BossWizdomiacUnit : RegularBossUnit
    {
        public BossWizdomiacUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
        }
    }
}
