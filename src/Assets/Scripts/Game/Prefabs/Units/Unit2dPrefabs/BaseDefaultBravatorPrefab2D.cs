/*
 * Default bravator mirror. After base init, Init builds a DefaultBravatorAnimatorManager typed to
 * IBaseBravatorUnit and exposes it through AnimatorManager. Cast is overridden with an empty body,
 * so cast requests leave these mirrors unchanged.
 */
using SceneMain.Components.Animations;
using SceneMain.Components.Animations.DefaultBravator;
using Bravator.Core.Domain.Interfaces;

using Bravator.Core.GameData.Enums;

using Bravator.Core.Domain.Enums;


using Object = UnityEngine.Object;


namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseDefaultBravatorPrefab2D : BaseBravatorUnitPrefab2D
    {
        private IAnimatorManager _animatorManager;

        protected override IAnimatorManager AnimatorManager => _animatorManager;
        public override void Init(IUnit entity)
        {
            base.Init(entity);

            _animatorManager = new DefaultBravatorAnimatorManager<IBaseBravatorUnit>(
                (IBaseBravatorUnit)entity,
                this,
                Image
            );
        }

        public override void Cast(bool value)
        {
        }

    }
}
