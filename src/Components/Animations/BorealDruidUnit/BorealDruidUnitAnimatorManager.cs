/*
 * Maps the druid unit's current state code to a numeric animation code for the shared boreal
 * animator base, choosing a front or back variant from IsFrontFaced. The constructor gives the
 * base an animation preset looked up for the entity, along with the idle-front and inside-house
 * codes. Each override casts the incoming IState to IState<BorealDruidUnitStateCode> and reads its
 * Code. A state typed with any other enum therefore fails the cast with InvalidCastException.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using System;
using static Bravator.Core.Domain.Units.BorealDruidUnitBehaviour;

namespace SceneMain.Components.Animations.BorealDruidUnit
{
    public sealed class BorealDruidUnitAnimatorManager : BaseBorealUnitAnimatorManager
    {
        public BorealDruidUnitAnimatorManager(IBorealUnit entity, UnityEngine.SpriteRenderer spriteRenderer, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)BorealDruidUnitAnimationCode.IdleFront, false, true, (int)BorealDruidUnitAnimationCode.InsideHouse)
        {
        }

        /// <summary>
        /// The element argument is ignored, so facing alone chooses between the front and back
        /// death codes.
        /// </summary>
        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.Default) =>
            IsFrontFaced ? (int)BorealDruidUnitAnimationCode.DeathFront : (int)BorealDruidUnitAnimationCode.DeathBack;

        protected override void GetStateInfo(IState state, out bool isIdle, out bool isCollectingTreasure)
        {
            // One cast serves both flags; a state that is neither Idle nor CollectTreasure sets
            // both to false.
            var stateCode = ((IState<BorealDruidUnitStateCode>)state).Code;

            isIdle = stateCode == BorealDruidUnitStateCode.Idle;
            isCollectingTreasure = stateCode == BorealDruidUnitStateCode.CollectTreasure;
        }

        protected override bool StateIsIdle(IState state) =>
            ((IState<BorealDruidUnitStateCode>)state).Code == BorealDruidUnitStateCode.Idle;

        /// <summary>
        /// Reads the state from Entity.CurrentState rather than from an argument, and passes the
        /// current facing to the static mapper.
        /// </summary>
        protected override int GetAnimationForState(out bool isFrozen) => 
            GetAnimationForState(((IState<BorealDruidUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);

        private static int GetAnimationForState(BorealDruidUnitStateCode stateCode, out bool isFrozen, bool isFrontFaced = true)
        {
            // Frozen is reported through isFrozen but still falls into the movement arm below, so
            // the caller gets that animation code together with the flag.
            isFrozen = stateCode == BorealDruidUnitStateCode.Frozen;
            return (stateCode)
                switch
                {
                    // Each pair is front then back, so Shopping while facing back gives 9. Combat
                    // and Exalting resolve to the same 6/7 pair. Healing returns 12 whatever the
                    // facing. Any code not listed throws NotSupportedException, and the message
                    // names the class, the method and the state.
                    BorealDruidUnitStateCode.Idle or BorealDruidUnitStateCode.CollectTreasure => isFrontFaced ? 0 : 1, 
                    BorealDruidUnitStateCode.Exploring or BorealDruidUnitStateCode.TeleportingBack 
                        or BorealDruidUnitStateCode.ChasingTarget or BorealDruidUnitStateCode.Stunned
                        or BorealDruidUnitStateCode.MovingToSupport or BorealDruidUnitStateCode.Frozen
                        or BorealDruidUnitStateCode.DeliveringRelic => isFrontFaced ? 2 : 3,
                    BorealDruidUnitStateCode.Combat => isFrontFaced ? 6 : 7,
                    BorealDruidUnitStateCode.Exalting => isFrontFaced ? 6 : 7,
                    BorealDruidUnitStateCode.Shopping => isFrontFaced ? 8 : 9,
                    BorealDruidUnitStateCode.Healing => 12,
                    BorealDruidUnitStateCode.Support => isFrontFaced ? 10 : 11,
                    _ => throw new NotSupportedException($"{nameof(BorealDruidUnitAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!")
                };
        }
    }
}
