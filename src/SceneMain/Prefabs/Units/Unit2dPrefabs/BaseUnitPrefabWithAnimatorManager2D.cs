/*
 * Adds state-driven animation to the 2D unit. Init subscribes to the unit's state changes and
 * forwards each new state to an animator manager supplied by the subclass, and rotation and
 * destruction are passed on to it as well. The subclass must have AnimatorManager ready before any
 * rotation or state change arrives, because every forward calls it directly.
 */
using GameData;
using Bravator.Core.Common.Pools;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Components.Animations;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseUnitPrefabWithAnimatorManager2D : BaseUnitPrefab2D
    {
        private IEntityWithStates _unit;

        protected abstract IAnimatorManager AnimatorManager { get; }

        public override void Init(IUnit entity)
        {
            base.Init(entity);
            _unit = (IEntityWithStates)entity;
            _unit.OnStateChanged += OnStateChanged;
        }

        private void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            AnimatorManager.StateChanged(e.State);
        }

        public override void RotateUnit(Direction direction)
        {
            base.RotateUnit(direction);
            AnimatorManager.Rotated(direction);
        }

        public override void Destroyed()
        {
            base.Destroyed();
            AnimatorManager.Destroyed();
        }

        public override void Cast(bool value)
        {
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes only after the base teardown has run, then disposes the manager.
            _unit.OnStateChanged -= OnStateChanged;
            AnimatorManager.Dispose();
        }
    }
}
