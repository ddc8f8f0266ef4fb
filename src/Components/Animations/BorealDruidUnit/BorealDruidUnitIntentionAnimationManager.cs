/*
 * Works out which intention indicator, if any, a druid unit shows, based on the code of its
 * current state. The constructor computes the starting intention with the static mapper directly
 * from its argument, because the base call runs before _borealUnit is assigned. Later lookups go
 * through the stored unit. Only delivering a relic, moving to support, teleporting back and
 * chasing a target produce something other than NonDisplayable.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using static Bravator.Core.Domain.Units.BorealDruidUnitBehaviour;
using System;
using Assets.Scripts.Utils.Animator;

namespace SceneMain.Components.Animations.BorealDruidUnit
{
    public class BorealDruidUnitIntentionAnimationManager : BaseBorealUnitIntentionAnimationManager
    {
        /// <summary>
        /// Held so that later intention lookups can read the unit's current state, target and
        /// target type.
        /// </summary>
        private readonly IBorealUnit _borealUnit;

        public BorealDruidUnitIntentionAnimationManager(IBorealUnit borealUnit, SimpleSpriteAnimatorComponent simpleSpriteAnimatorComponent) 
            : base(borealUnit, simpleSpriteAnimatorComponent, GetBorealUnitIntentionTypeInner(borealUnit))
        {
            _borealUnit = borealUnit;
        }

        /// <summary>
        /// The state parameter is not consulted; the result reflects _borealUnit.CurrentState at
        /// the moment of the call.
        /// </summary>
        protected override Enums.BorealIntention GetBorealUnitIntentionType(IState state) => GetBorealUnitIntentionTypeInner(_borealUnit);

        protected override bool IsFightingState(IState state) =>
            ((IState<BorealDruidUnitStateCode>)state).Code == BorealDruidUnitStateCode.Combat;
        
        protected override bool IsChasingTargetState(IState state) =>
            ((IState<BorealDruidUnitStateCode>)state).Code == BorealDruidUnitStateCode.ChasingTarget;
        
        /// <summary>
        /// TeleportingBack maps to the Shopping intention. ChasingTarget defers to
        /// GetIntentionBasedOnTarget with the unit's target and target type, so its intention
        /// depends on what is being chased. An unlisted code throws ArgumentOutOfRangeException.
        /// </summary>
        private static Enums.BorealIntention GetBorealUnitIntentionTypeInner(IBorealUnit borealUnit) =>
            ((IState<BorealDruidUnitStateCode>)borealUnit.CurrentState).Code switch
            {
                BorealDruidUnitStateCode.Idle or BorealDruidUnitStateCode.Exploring or BorealDruidUnitStateCode.Exalting or
                    BorealDruidUnitStateCode.Shopping or BorealDruidUnitStateCode.Frozen or BorealDruidUnitStateCode.Stunned or
                    BorealDruidUnitStateCode.Healing or BorealDruidUnitStateCode.Combat or BorealDruidUnitStateCode.Support 
                    or BorealDruidUnitStateCode.CollectTreasure => Enums.BorealIntention.NonDisplayable,
                BorealDruidUnitStateCode.DeliveringRelic  => Enums.BorealIntention.DeliveringRelic,
                BorealDruidUnitStateCode.MovingToSupport => Enums.BorealIntention.Supporting,
                BorealDruidUnitStateCode.TeleportingBack => Enums.BorealIntention.Shopping,
                BorealDruidUnitStateCode.ChasingTarget => GetIntentionBasedOnTarget(borealUnit.Target, borealUnit.TargetType),
                _ => throw new ArgumentOutOfRangeException()
            };
    }
}
