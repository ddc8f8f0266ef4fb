/*
 * Shared base for Arab warrior mirrors. Init builds a DefaultWarriorAnimationManager for the unit
 * and returns it through AnimatorManager.
 */
using SceneMain.Components.Animations;
using Assets.Scripts.SceneMain.Components.Animations.DefaultWarrior;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;


namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class BaseArabWarriorPrefab2D : BaseArabUnitPrefab2D
    {
        private DefaultWarriorAnimationManager _animator;

        protected override IAnimatorManager AnimatorManager => _animator;

        public override void Init(IUnit entity)
        {
            base.Init(entity);

            // The entity must be a Warrior, or the cast throws.
            _animator = new DefaultWarriorAnimationManager((Warrior)entity, Image, this);
        }
    }
}
