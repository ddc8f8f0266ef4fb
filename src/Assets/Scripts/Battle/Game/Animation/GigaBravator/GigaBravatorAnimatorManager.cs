/*
 * Chooses which sprite animation a giga bravator unit plays from its active state set and its
 * current state code. GetAnimationForState sends the default set to one static mapping and the
 * GigaBravator set to the berserk mapping. Each mapping picks a Back or Front variant from
 * IsFrontFaced. Death animations follow the same split. When a berserk attack animation ends, the
 * unit is told to ActivateBerserk.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BerserkGigaBravatorBehavior;
using Bravator.Core.Domain.Units.DefaultBravator;
using Bravator.Core.Domain.Units.GigaBravator;
using Bravator.Core.GameData.Enums;
using SceneMain.Components.Animations;
using SceneMain.Components.Animations.BravatorGiga;
using Utils.Animator;

    public class GigaBravatorAnimatorManager : BaseAnimatorManager<GigaBravatorUnit>
    {
        /// <summary>
        /// Starts on WalkFront, with the animation preset looked up from the unit itself.
        /// </summary>
        public GigaBravatorAnimatorManager(GigaBravatorUnit entity, UnityEngine.SpriteRenderer spriteRenderer, SceneMain.Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)GigaBravatorAnimationCode.WalkFront, false, true)
        {
        }

        /// <summary>
        /// The cast of CurrentState must match the active set: the default set is read as
        /// DefaultBravatorUnitStateCode states and the GigaBravator set as
        /// BerserkGigaBravatorUnitStateCode states, and a mismatch throws InvalidCastException.
        /// </summary>
        protected override int GetAnimationForState(out bool isFrozen)
        {
            if (Entity.StateSet != StateSet.GigaBravator)
            {
                return GetAnimationForRegularState(((IState<DefaultBravatorUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
            }
            
            // Berserk states never report a frozen animation.
            isFrozen = false;
            return GetAnimationForBerserkState(((IState<BerserkGigaBravatorUnitStateCode>)Entity.CurrentState).Code, IsFrontFaced);
            
        }

        protected override int GetDeathAnimationCode(DamageElementType element = DamageElementType.PhysicalDamage)
        {
            if (Entity.StateSet == StateSet.GigaBravator)
            {
                return IsFrontFaced ? (int)GigaBravatorAnimationCode.BerserkDeathBack : (int)GigaBravatorAnimationCode.BerserkDeathFront;
            }

            return IsFrontFaced ? (int)GigaBravatorAnimationCode.DeathBack : (int)GigaBravatorAnimationCode.DeathFront;
        }

        protected override void AnimationEndedEvent(IAnimationData endedAnimationData)
        {
            base.AnimationEndedEvent(endedAnimationData);
            
            // Because && binds tighter than ||, ActivateBerserk runs when BerserkAttackBack ends
            // while the set is GigaBravator, or when BerserkAttackFront ends in any state set.
            if ((
                    Entity.StateSet == StateSet.GigaBravator
                    && endedAnimationData.Code == (int)GigaBravatorAnimationCode.BerserkAttackBack)
                || endedAnimationData.Code == (int)GigaBravatorAnimationCode.BerserkAttackFront
            )
            {
                Entity.ActivateBerserk();
            }
        }

        private static int GetAnimationForRegularState(DefaultBravatorUnitStateCode stateCode, out bool isFrozen, bool isFrontFaced = true)
        {
            // Frozen keeps the walk animation chosen below, and only isFrozen marks the
            // difference.
            isFrozen = stateCode == DefaultBravatorUnitStateCode.Frozen;
            
            switch (stateCode)
            {
                case DefaultBravatorUnitStateCode.Regular:
                case DefaultBravatorUnitStateCode.MovementSpeedReduced:
                case DefaultBravatorUnitStateCode.ReverseAndSpeedReduced:
                case DefaultBravatorUnitStateCode.Slowed:
                case DefaultBravatorUnitStateCode.Frozen:
                    return isFrontFaced ? (int)GigaBravatorAnimationCode.WalkBack : (int)GigaBravatorAnimationCode.WalkFront;
                case DefaultBravatorUnitStateCode.MirrorImage:
                    return isFrontFaced ? (int)GigaBravatorAnimationCode.AttackBack : (int)GigaBravatorAnimationCode.AttackFront;
                case DefaultBravatorUnitStateCode.BerserkModeActivated:
                    return (int)GigaBravatorAnimationCode.StatueActivated;
                // Any state code not listed throws NotSupportedException rather than falling back
                // to a walk animation.
                default:
                    throw new NotSupportedException($"{nameof(GigaBravatorAnimationCode)} - GetAnimationForState: Unsupported state {stateCode}!");
            }
        }

        private static int GetAnimationForBerserkState(BerserkGigaBravatorUnitStateCode stateCode, bool isFrontFaced = true)
        {
            switch (stateCode)
            {
                case BerserkGigaBravatorUnitStateCode.StartBerserk:
                case BerserkGigaBravatorUnitStateCode.Regular:
                    return isFrontFaced ? (int)GigaBravatorAnimationCode.BerserkWalkBack : (int)GigaBravatorAnimationCode.BerserkWalkFront;
                case BerserkGigaBravatorUnitStateCode.BerserkFiring:
                    return isFrontFaced ? (int)GigaBravatorAnimationCode.BerserkAttackBack : (int)GigaBravatorAnimationCode.BerserkAttackFront;
                // After an attack the unit shows the same StatueActivated animation as the default
                // set's BerserkModeActivated state, with no facing variant.
                case BerserkGigaBravatorUnitStateCode.IndestructibleAfterAttack:
                    return (int)GigaBravatorAnimationCode.StatueActivated;
                default:
                    throw new NotSupportedException($"{nameof(GigaBravatorAnimationCode)} - GetAnimationForState: Unsupported state {stateCode}!");
            }
        }
    }
