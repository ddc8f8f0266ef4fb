/*
 * The standard bravator unit: it moves toward the nearest enemy through its base and turns its
 * activity into a bravator state code.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.DefaultBravator
{
    public class DefaultBravatorUnit : BaseBravatorUnit
    {
        public DefaultBravatorUnit(BaseUnitModel data, Vector2 position, ISquad squad) : base(data, position, squad)
        {
        }

        public override StateSet StateSet => StateSet.Bravator;

        protected override IState CreateState(UnitActivity activity)
        {
            // Moving maps to Following, Fighting to Fighting, and any other activity to Idle.
            switch (activity)
            {
                case UnitActivity.Moving:
                    // Following, not a chasing code, is used while moving, which matches the
                    // caravan's mapping.
                    return new UnitState<DefaultBravatorUnitStateCode>(DefaultBravatorUnitStateCode.Following);
                case UnitActivity.Fighting:
                    return new UnitState<DefaultBravatorUnitStateCode>(DefaultBravatorUnitStateCode.Fighting);
                default:
                    return new UnitState<DefaultBravatorUnitStateCode>(DefaultBravatorUnitStateCode.Idle);
            }
        }
    }
}
