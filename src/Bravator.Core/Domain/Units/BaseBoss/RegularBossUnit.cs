using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BaseBoss
{
    public abstract class RegularBossUnit : BaseBossUnit
    {
        protected RegularBossUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
        }

        protected override IState CreateState(UnitActivity activity)
        {
            if (!IsAwake)
            {
                return new UnitState<RegularBossStateCode>(RegularBossStateCode.Disabled);
            }

            return new UnitState<RegularBossStateCode>(activity == UnitActivity.Fighting ? RegularBossStateCode.Attacking : RegularBossStateCode.Idle);
        }
    }
}
