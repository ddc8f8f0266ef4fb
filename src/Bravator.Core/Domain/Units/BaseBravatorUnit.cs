/*
 * Base for bravator units that share a squad passed in by the caller and head for the nearest
 * enemy along the path service's direction.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultBravator;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units
{
    public abstract class BaseBravatorUnit : BaseUnit, IBaseBravatorUnit, IBravatorUnit
    {
        protected BaseBravatorUnit(BaseUnitModel data, Vector2 position, ISquad squad) : base(data, position, false)
        {
            Squad = squad;
        }

        /// <summary>
        /// Only RegularFly units avoid area attacks.
        /// </summary>
        public bool AvoidAoe => Data.UnitType == UnitType.RegularFly;

        /// <summary>
        /// Through the interface, the state is null when the current state is not keyed by default
        /// bravator codes.
        /// </summary>
        IState<DefaultBravatorUnitStateCode> IBaseBravatorUnit.CurrentState => CurrentState as IState<DefaultBravatorUnitStateCode>;

        protected override bool TryFindMoveDirection(UnitWorld world, out Vector3 direction)
        {
            direction = Vector3.zero;
            var goal = world.DamageService.FindNearestEnemy(this);
            return goal != null && world.PathService.TryGetMoveDirection(Position, goal.Position, out direction);
        }
    }
}
