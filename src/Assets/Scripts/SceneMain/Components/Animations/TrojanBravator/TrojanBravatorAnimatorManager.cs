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
        protected override void AnimationEndedEvent(IAnimationData endedAnimationData)
        {
            base.AnimationEndedEvent(endedAnimationData);
            switch ((TrojanBravatorUnitAnimationCode)endedAnimationData.Code)
            {
                case TrojanBravatorUnitAnimationCode.BackAttackDead:
                case TrojanBravatorUnitAnimationCode.FrontAttackDead:
                case TrojanBravatorUnitAnimationCode.BackDeadFall:
                case TrojanBravatorUnitAnimationCode.FrontDeadFall:
                    PlayAnimation((int)TrojanBravatorUnitAnimationCode.TrojanHorse);
                    break;
                case TrojanBravatorUnitAnimationCode.BackTrojanHorseCast:
                    {
                        PlayAnimation((int)TrojanBravatorUnitAnimationCode.BackTrojanHorseMove);
                        break;
                    }
                case TrojanBravatorUnitAnimationCode.FrontTrojanHorseCast:
                    {
                        PlayAnimation((int)TrojanBravatorUnitAnimationCode.FrontTrojanHorseMove);
                        break;
                    }
            }
        }

        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
        {
            if (CurrentAnimationCode is (int)TrojanBravatorUnitAnimationCode.BackTrojanHorseCast
                or (int)TrojanBravatorUnitAnimationCode.FrontTrojanHorseCast)
            {
                if (!IsFrontFaced)
                {
                    return (int)TrojanBravatorUnitAnimationCode.BackAttackDead;
                }

                return (int)TrojanBravatorUnitAnimationCode.FrontAttackDead;
            }

            if (!IsFrontFaced)
            {
                return (int)TrojanBravatorUnitAnimationCode.BackDeadFall;
            }

            return (int)TrojanBravatorUnitAnimationCode.FrontDeadFall;
        }

        protected override int GetAnimationForState(out bool isFrozen)
        {
	        return GetAnimationForState(((IState<TrojanBravatorUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
        }

        private static int GetAnimationForState(TrojanBravatorUnitStateCode stateCode, out bool isFrozen,
	        bool isFrontFaced = true)
		{
			isFrozen = stateCode == TrojanBravatorUnitStateCode.Frozen;

            switch (stateCode)
			{
				case TrojanBravatorUnitStateCode.Idle:
				case TrojanBravatorUnitStateCode.Following:
				case TrojanBravatorUnitStateCode.Fighting:
				case TrojanBravatorUnitStateCode.Escaping:
				case TrojanBravatorUnitStateCode.Frozen:
					return isFrontFaced ? (int)TrojanBravatorUnitAnimationCode.FrontMove : (int)TrojanBravatorUnitAnimationCode.BackMove;
				case TrojanBravatorUnitStateCode.HidingInTrojanHorse:
					return isFrontFaced ? (int)TrojanBravatorUnitAnimationCode.FrontTrojanHorseCast : (int)TrojanBravatorUnitAnimationCode.BackTrojanHorseCast;
				case TrojanBravatorUnitStateCode.Inside:
					return (int)TrojanBravatorUnitAnimationCode.TrojanHorseIdle;
				default:
					throw new NotSupportedException($"{nameof(TrojanBravatorAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
			}
		}
	}
}
