/*
 * Gives the spearman mirror a FortifiedWarriorAnimationManager, built in Init after base
 * initialisation and exposed through AnimatorManager.
 */
using Bravator.Core.Domain.Interfaces;

using Assets.Scripts.SceneMain.Components.Animations.DefaultWarrior;
using SceneMain.Components.Animations;

using Bravator.Core.Domain;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class ArabSpearmanPrefab2D : BaseArabUnitPrefab2D
    {
        FortifiedWarriorAnimationManager _animatorManager;

        protected override IAnimatorManager AnimatorManager => _animatorManager;

        public override void Init(IUnit entity)
        {
            base.Init(entity);
            // The cast throws InvalidCastException when the entity is not a Warrior.
            _animatorManager = new FortifiedWarriorAnimationManager(
                (Warrior)entity,
                Image,
                this
                );
        }
    }
}
