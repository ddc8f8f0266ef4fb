/*
 * Chooses the intention indicator a default boreal unit shows from the code of its current state.
 * The constructor derives the initial intention with the static mapper from its argument, since
 * the base call runs before _borealUnit is assigned. Later lookups read the stored unit. Only
 * delivering a relic, teleporting back and chasing a target yield an intention other than
 * NonDisplayable.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using static Bravator.Core.Domain.Units.DefaultBorealUnitBehaviour;
using System;
using Assets.Scripts.Utils.Animator;

namespace SceneMain.Components.Animations.DefaultBorealUnit
{
    public class DefaultBorealUnitIntentionAnimationManager : BaseBorealUnitIntentionAnimationManager
    {
        private readonly IBorealUnit _borealUnit;

        public DefaultBorealUnitIntentionAnimationManager(IBorealUnit borealUnit, SimpleSpriteAnimatorComponent simpleSpriteAnimatorComponent) 
            : base(borealUnit, simpleSpriteAnimatorComponent, GetBorealUnitIntentionTypeInner(borealUnit))
        {
            _borealUnit = borealUnit;
        }

        /// <summary>
        /// Ignores the state argument and always evaluates _borealUnit.CurrentState at call time.
        /// </summary>
        protected override Enums.BorealIntention GetBorealUnitIntentionType(IState state) => GetBorealUnitIntentionTypeInner(_borealUnit);

        protected override bool IsFightingState(IState state) =>
            ((IState<DefaultBorealUnitStateCode>)state).Code == DefaultBorealUnitStateCode.Combat;
        
        protected override bool IsChasingTargetState(IState state) =>
            ((IState<DefaultBorealUnitStateCode>)state).Code == DefaultBorealUnitStateCode.ChasingTarget;
        
        /// <summary>
        /// TeleportingBack is shown as the Shopping intention. ChasingTarget is resolved by
        /// GetIntentionBasedOnTarget from the unit's target and target type. There is no
        /// MovingToSupport arm here. An unlisted code throws ArgumentOutOfRangeException.
        /// </summary>
        private static Enums.BorealIntention GetBorealUnitIntentionTypeInner(IBorealUnit borealUnit) =>
            ((IState<DefaultBorealUnitStateCode>)borealUnit.CurrentState).Code switch
            {
                DefaultBorealUnitStateCode.Idle or DefaultBorealUnitStateCode.Exploring or DefaultBorealUnitStateCode.Combat or
                    DefaultBorealUnitStateCode.Shopping or DefaultBorealUnitStateCode.Frozen 
                    or DefaultBorealUnitStateCode.Stunned or DefaultBorealUnitStateCode.Healing
                    or DefaultBorealUnitStateCode.CollectTreasure => Enums.BorealIntention.NonDisplayable,
                DefaultBorealUnitStateCode.DeliveringRelic  => Enums.BorealIntention.DeliveringRelic,
                DefaultBorealUnitStateCode.TeleportingBack => Enums.BorealIntention.Shopping,
                DefaultBorealUnitStateCode.ChasingTarget => GetIntentionBasedOnTarget(borealUnit.Target, borealUnit.TargetType),
                _ => throw new ArgumentOutOfRangeException()
            };
    }
}
