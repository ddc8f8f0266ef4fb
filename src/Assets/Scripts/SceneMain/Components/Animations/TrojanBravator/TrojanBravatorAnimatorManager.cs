/*
 * Animates a trojan unit through walking, hiding and dying, with two sequences chained from
 * animation ends. Entering HidingInTrojanHorse plays a disembarkation animation that, when
 * finished, switches to the waiting-to-death animation for the same facing. Any of the four death
 * animations is followed by an explosion. The death animation chosen depends on whether a hiding
 * animation is current, so the state mapping and the chaining need to stay in step.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultBravator;
using Bravator.Core.Domain.Units.TrojanBravatorBehaviour;
using Utils.Animator;

namespace SceneMain.Components.Animations.TrojanBravator
{
    /// <summary>
    /// Operates the animation component related to TrojanBravator unit (hides inside a Trojan horse).
    /// </summary>
    public sealed class TrojanBravatorAnimatorManager : BaseAnimatorManager<Bravator.Core.Domain.Units.TrojanBravatorBehaviour.TrojanBravatorUnit>
    {
        public TrojanBravatorAnimatorManager(IUnit entity, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab, UnityEngine.SpriteRenderer spriteRenderer)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)TrojanBravatorAnimationCode.WalkFront, false, true)
        {
        }

        protected override void AnimationEndedEvent(IAnimationData endedAnimationData)
        {
            base.AnimationEndedEvent(endedAnimationData);
            // Only these codes chain to another animation; any other ended animation gets just the
            // base handling.
            switch ((TrojanBravatorAnimationCode)endedAnimationData.Code)
            {
                case TrojanBravatorAnimationCode.DeathAfterCastBack:
                case TrojanBravatorAnimationCode.DeathAfterCastFront:
                case TrojanBravatorAnimationCode.DeathBeforeCastBack:
                case TrojanBravatorAnimationCode.DeathBeforeCastFront:
                    PlayAnimation((int)TrojanBravatorAnimationCode.Explosion);
                    break;
                case TrojanBravatorAnimationCode.DisembarkationBack:
                    {
                        PlayAnimation((int)TrojanBravatorAnimationCode.WaitingToDeathBack);
                        break;
                    }
                case TrojanBravatorAnimationCode.DisembarkationFront:
                    {
                        PlayAnimation((int)TrojanBravatorAnimationCode.WaitingToDeathFront);
                        break;
                    }
            }
        }

        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
        {
            // Dying while a disembarkation or waiting-to-death animation is current gives an
            // after-cast death; otherwise the unit gets a before-cast death, each chosen by
            // facing. For example, a back-facing unit killed during DisembarkationBack plays
            // DeathAfterCastBack, and when that ends AnimationEndedEvent starts Explosion.
            if (CurrentAnimationCode is (int)TrojanBravatorAnimationCode.DisembarkationBack
                or (int)TrojanBravatorAnimationCode.DisembarkationFront
                or (int)TrojanBravatorAnimationCode.WaitingToDeathBack
                or (int)TrojanBravatorAnimationCode.WaitingToDeathFront)
            {
                if (!IsFrontFaced)
                {
                    return (int)TrojanBravatorAnimationCode.DeathAfterCastBack;
                }

                return (int)TrojanBravatorAnimationCode.DeathAfterCastFront;
            }

            if (!IsFrontFaced)
            {
                return (int)TrojanBravatorAnimationCode.DeathBeforeCastBack;
            }

            return (int)TrojanBravatorAnimationCode.DeathBeforeCastFront;
        }

        protected override int GetAnimationForState(out bool isFrozen)
        {
	        // The cast throws InvalidCastException for a state that uses another kind of state
	        // code.
	        return GetAnimationForState(((IState<TrojanBravatorUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
        }

        private static int GetAnimationForState(TrojanBravatorUnitStateCode stateCode, out bool isFrozen,
	        bool isFrontFaced = true)
		{
			// Frozen reuses the walk animation; this flag marks the unit as frozen.
			isFrozen = stateCode == TrojanBravatorUnitStateCode.Frozen;

            switch (stateCode)
			{
				case TrojanBravatorUnitStateCode.Idle:
				case TrojanBravatorUnitStateCode.Following:
				case TrojanBravatorUnitStateCode.Fighting:
				case TrojanBravatorUnitStateCode.Escaping:
				case TrojanBravatorUnitStateCode.Frozen:
					return isFrontFaced ? (int)TrojanBravatorAnimationCode.WalkFront : (int)TrojanBravatorAnimationCode.WalkBack;
				case TrojanBravatorUnitStateCode.HidingInTrojanHorse:
					return isFrontFaced ? (int)TrojanBravatorAnimationCode.DisembarkationFront : (int)TrojanBravatorAnimationCode.DisembarkationBack;
				// Inside has one animation whatever the facing.
				case TrojanBravatorUnitStateCode.Inside:
					return (int)TrojanBravatorAnimationCode.WaitingToResurrect;
				// States not listed throw NotSupportedException.
				default:
					throw new NotSupportedException($"{nameof(TrojanBravatorAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
			}
		}
	}
}
