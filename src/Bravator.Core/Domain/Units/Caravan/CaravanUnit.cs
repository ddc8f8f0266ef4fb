/*
 * A caravan unit that uses the bravator state set and turns its activity into default bravator
 * codes.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.Caravan
{
    public class CaravanUnit : BaseBravatorUnit
    {
        public CaravanUnit(BaseUnitModel data, Vector2 position, ISquad squad) : base(data, position, squad)
        {
        }

        public override StateSet StateSet => StateSet.Bravator;

        protected override IState CreateState(UnitActivity activity)
        {
            // Moving becomes Following, Fighting stays Fighting, and every other activity falls
            // back to Idle.
            switch (activity)
            {
                case UnitActivity.Moving:
                    // The fully qualified names point to the same enum DefaultBravatorUnit uses,
                    // so both units produce identical states for the same activity.
                    return new UnitState<Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode>(Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode.Following);
                case UnitActivity.Fighting:
                    return new UnitState<Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode>(Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode.Fighting);
                default:
                    return new UnitState<Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode>(Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode.Idle);
            }
        }
    }
}
