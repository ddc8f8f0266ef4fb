using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DemolisherBravatorBehaviour;

namespace SceneMain.Components.Animations.DemolisherBravator
{
	/// <summary>
    /// Operates the animation component related to Demolisher unit.
    /// </summary>
	public sealed class DemolisherBravatorAnimatorManager : BaseAnimatorManager<Bravator.Core.Domain.Units.DemolisherBravatorBehaviour.DemolisherBravatorUnit>
    {
        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
        {
            if (!IsFrontFaced)
            {
                return (int)DemolisherBravatorUnitAnimationCode.BackDead;
            }

            return (int)DemolisherBravatorUnitAnimationCode.FrontDead;
        }

        protected override int GetAnimationForState(out bool isFrozen)
        {
	        return GetAnimationForState(((IState<DemolisherBravatorUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
        }
		
        private static int GetAnimationForState(DemolisherBravatorUnitStateCode stateCode, out bool isFrozen,
	        bool isFrontFaced = true)
		{
			isFrozen = stateCode == DemolisherBravatorUnitStateCode.Frozen;

            switch(stateCode)
			{
				case DemolisherBravatorUnitStateCode.Idle:
				case DemolisherBravatorUnitStateCode.Following:
				case DemolisherBravatorUnitStateCode.Chasing:
				case DemolisherBravatorUnitStateCode.Escaping:
				case DemolisherBravatorUnitStateCode.Frozen:
					return isFrontFaced ? (int)DemolisherBravatorUnitAnimationCode.FrontMove : (int)DemolisherBravatorUnitAnimationCode.BackMove;
				case DemolisherBravatorUnitStateCode.Destroying:
					return (int)DemolisherBravatorUnitAnimationCode.Destroy;
				default:
					throw new NotSupportedException($"{nameof(DemolisherBravatorAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
			}
		}
	}
}
