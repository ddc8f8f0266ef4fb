using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.MedevacBravatorBehaviour;

namespace SceneMain.Components.Animations.MedevacBravator
{
    /// <summary>
    /// Operates the animation component related to MedevacBravator unit (healing unit). 
    /// </summary>
	public class MedevacBravatorAnimatorManager : BaseAnimatorManager<Bravator.Core.Domain.Units.MedevacBravatorBehaviour.MedevacBravatorUnit>
    {
		protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
		{
			if (!IsFrontFaced)
			{
				return (int)MedevacBravatorUnitAnimationCode.BackDead;
			}

			return (int)MedevacBravatorUnitAnimationCode.FrontDead;
		}

        protected override int GetAnimationForState(out bool isFrozen)
        {
	        return GetAnimationForState(((IState<MedevacBravatorUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
        }

        private static int GetAnimationForState(MedevacBravatorUnitStateCode stateCode, out bool isFrozen, bool isFrontFaced = true)
        {
	        isFrozen = stateCode == MedevacBravatorUnitStateCode.Frozen;

	        switch (stateCode)
	        {
		        case MedevacBravatorUnitStateCode.Idle:
		        case MedevacBravatorUnitStateCode.Fighting:
		        case MedevacBravatorUnitStateCode.Frozen:
			        return isFrontFaced ? (int) MedevacBravatorUnitAnimationCode.FrontIdle : (int) MedevacBravatorUnitAnimationCode.BackIdle;
		        case MedevacBravatorUnitStateCode.AccumulatingHealAmount:
			        return (int) MedevacBravatorUnitAnimationCode.Cast;
		        case MedevacBravatorUnitStateCode.Following:
		        case MedevacBravatorUnitStateCode.Escaping:
			        return isFrontFaced ? (int) MedevacBravatorUnitAnimationCode.FrontMove : (int) MedevacBravatorUnitAnimationCode.BackMove;
		        default:
			        throw new NotSupportedException($"{nameof(MedevacBravatorAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
	        }
        }
    }
}
