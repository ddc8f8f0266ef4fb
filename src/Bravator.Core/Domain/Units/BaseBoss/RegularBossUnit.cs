using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BaseBoss
{
    public abstract class RegularBossUnit : BaseBossUnit, IRegularBossUnit
    {
        protected RegularBossUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
        }

        public event Action OnHided;
        public event Action OnUnHided;

        protected override void Awakened()
        {
            OnUnHided?.Invoke();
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
