/*
 * Base for warrior units whose side is set by the caller; it uses the default warrior state set
 * and turns activity into warrior codes.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.DefaultWarriorBehaviour
{
    public abstract class BaseWarrior : BaseUnit
    {
        protected BaseWarrior(BaseUnitModel data, Vector2 position, bool isOnPlayerSide) : base(data, position, isOnPlayerSide)
        {
        }

        public override StateSet StateSet => StateSet.DefaultWarriorUnit;

        protected override IState CreateState(UnitActivity activity)
        {
            // Moving becomes Chasing, Fighting stays Fighting, and every other activity becomes
            // Stationing.
            switch (activity)
            {
                case UnitActivity.Moving:
                    return new UnitState<DefaultWarriorStateCode>(DefaultWarriorStateCode.Chasing);
                case UnitActivity.Fighting:
                    return new UnitState<DefaultWarriorStateCode>(DefaultWarriorStateCode.Fighting);
                default:
                    return new UnitState<DefaultWarriorStateCode>(DefaultWarriorStateCode.Stationing);
            }
        }
    }
}
