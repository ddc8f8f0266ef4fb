/*
 * Demolisher bravator unit that maps a generic unit activity onto its own state codes. The model,
 * position and squad go to the base class unchanged. This class only reports the Bravator state
 * set and picks a starting state in CreateState.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.DemolisherBravatorBehaviour
{
    public class DemolisherBravatorUnit : BaseBravatorUnit
    {
        public DemolisherBravatorUnit(BaseUnitModel data, Vector2 position, ISquad squad) : base(data, position, squad)
        {
        }

        public override StateSet StateSet => StateSet.Bravator;

        protected override IState CreateState(UnitActivity activity)
        {
            switch (activity)
            {
                case UnitActivity.Moving:
                    return new UnitState<DemolisherBravatorUnitStateCode>(DemolisherBravatorUnitStateCode.Following);
                case UnitActivity.Fighting:
                    return new UnitState<DemolisherBravatorUnitStateCode>(DemolisherBravatorUnitStateCode.Destroying);
                // Idle, and any activity without its own case, fall back to Idle. Chasing,
                // Escaping and Frozen are never produced here.
                default:
                    return new UnitState<DemolisherBravatorUnitStateCode>(DemolisherBravatorUnitStateCode.Idle);
            }
        }
    }
}
