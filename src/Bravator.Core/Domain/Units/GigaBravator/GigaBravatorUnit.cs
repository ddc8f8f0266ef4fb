/*
 * Giga bravator unit that moves from the default bravator state codes to the berserk state codes
 * once its health drops to half or below. The constructor registers a health-change handler that
 * calls ActivateBerserk. That method switches the private state set and pushes StartBerserk, and
 * from then on CreateState builds berserk states.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BerserkGigaBravatorBehavior;
using Bravator.Core.Domain.Units.DefaultBravator;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.GigaBravator
{
    public class GigaBravatorUnit : BaseBravatorUnit
    {
        private StateSet _stateSet = StateSet.Bravator;

        public GigaBravatorUnit(BaseUnitModel data, Vector2 position, ISquad squad) : base(data, position, squad)
        {
            OnCurrentHealthChanged += (sender, args) =>
            {
                // Example: with Health 100, the switch fires at CurrentHealth 50 (50 * 2 = 100 <=
                // 100) but not at 51. Zero health is excluded, so a killing blow does not trigger
                // it.
                if (CurrentHealth > 0 && CurrentHealth * 2 <= Health)
                {
                    ActivateBerserk();
                }
            };
        }

        public override StateSet StateSet => _stateSet;

        public string BulletCode => Data.Code;

        public void ActivateBerserk()
        {
            // This guard makes the switch one-way and repeatable without effect, so later health
            // drops below half do not restart StartBerserk.
            if (_stateSet == StateSet.GigaBravator)
            {
                return;
            }

            _stateSet = StateSet.GigaBravator;
            ChangeState(new UnitState<BerserkGigaBravatorUnitStateCode>(BerserkGigaBravatorUnitStateCode.StartBerserk));
        }

        protected override IState CreateState(UnitActivity activity)
        {
            if (_stateSet == StateSet.GigaBravator)
            {
                return new UnitState<BerserkGigaBravatorUnitStateCode>(activity == UnitActivity.Fighting
                    ? BerserkGigaBravatorUnitStateCode.BerserkFiring
                    : BerserkGigaBravatorUnitStateCode.Regular);
            }

            return new UnitState<DefaultBravatorUnitStateCode>(activity == UnitActivity.Fighting
                ? DefaultBravatorUnitStateCode.MirrorImage
                : DefaultBravatorUnitStateCode.Regular);
        }
    }
}
