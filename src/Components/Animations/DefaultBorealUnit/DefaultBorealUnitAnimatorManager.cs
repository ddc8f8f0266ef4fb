/*
 * Maps the default boreal unit's current state code to a numeric animation code for the shared
 * boreal animator base, choosing a front or back variant from IsFrontFaced. The constructor gives
 * the base an animation preset looked up for the entity, along with the idle-front and
 * inside-house codes. Every override casts the incoming IState to
 * IState<DefaultBorealUnitStateCode> and reads its Code. A state typed with another enum therefore
 * throws InvalidCastException.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using System;
using static Bravator.Core.Domain.Units.DefaultBorealUnitBehaviour;

namespace SceneMain.Components.Animations.DefaultBorealUnit
{
    public sealed class DefaultBorealUnitAnimatorManager : BaseBorealUnitAnimatorManager
    {
        public DefaultBorealUnitAnimatorManager(IBorealUnit entity, UnityEngine.SpriteRenderer spriteRenderer, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)DefaultBorealUnitAnimationCode.IdleFront, false, true, (int)DefaultBorealUnitAnimationCode.InsideHouse)
        {
        }

        /// <summary>
        /// The element argument is ignored; only facing picks between the two death codes.
        /// </summary>
        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.Default) =>
            IsFrontFaced ? (int)DefaultBorealUnitAnimationCode.DeathFront : (int)DefaultBorealUnitAnimationCode.DeathBack;

        protected override void GetStateInfo(IState state, out bool isIdle, out bool isCollectingTreasure)
        {
            // A state that is neither Idle nor CollectTreasure leaves both flags false.
            var stateCode = ((IState<DefaultBorealUnitStateCode>)state).Code;

            isIdle = stateCode == DefaultBorealUnitStateCode.Idle;
            isCollectingTreasure = stateCode == DefaultBorealUnitStateCode.CollectTreasure;
        }

        protected override bool StateIsIdle(IState state) =>
            ((IState<DefaultBorealUnitStateCode>)state).Code == DefaultBorealUnitStateCode.Idle;

        /// <summary>
        /// Takes the state from Entity.CurrentState instead of a parameter and forwards the current
        /// facing to the static mapper.
        /// </summary>
        protected override int GetAnimationForState(out bool isFrozen) => 
            GetAnimationForState(((IState<DefaultBorealUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);

        private static int GetAnimationForState(DefaultBorealUnitStateCode stateCode, out bool isFrozen, bool isFrontFaced = true)
        {
            // Frozen sets the flag but still maps through the movement arm below, so the caller
            // receives both.
            isFrozen = stateCode == DefaultBorealUnitStateCode.Frozen;
            return (stateCode)
                switch
                {
                    // Pairs are front then back, so ChasingTarget while facing back gives 3.
                    // Healing returns 10 for both facings. Unlike the druid mapping, this table
                    // has no arms for Exalting, Support or MovingToSupport. Any code outside these
                    // arms throws NotSupportedException naming the state.
                    DefaultBorealUnitStateCode.Idle or DefaultBorealUnitStateCode.CollectTreasure => isFrontFaced ? 0 : 1,
                    DefaultBorealUnitStateCode.Exploring or DefaultBorealUnitStateCode.TeleportingBack
                        or DefaultBorealUnitStateCode.ChasingTarget or DefaultBorealUnitStateCode.Stunned
                        or DefaultBorealUnitStateCode.Frozen or DefaultBorealUnitStateCode.DeliveringRelic => isFrontFaced ? 2 : 3,
                    DefaultBorealUnitStateCode.Combat => isFrontFaced ? 6 : 7,
                    DefaultBorealUnitStateCode.Healing => 10,
                    DefaultBorealUnitStateCode.Shopping => isFrontFaced ? 8 : 9,
                    _ => throw new NotSupportedException($"{nameof(DefaultBorealUnitAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!")
                };
        }
    }
}
