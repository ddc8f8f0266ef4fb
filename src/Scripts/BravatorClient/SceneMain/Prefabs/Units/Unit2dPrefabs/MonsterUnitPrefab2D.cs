/*
 * Shows a monster unit in 2D. Init casts the unit to MonsterUnit and builds its animator manager
 * and an over-fog renderer for the fog eyes sprite. Rotation also moves the fog eyes to match the
 * new direction.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.Monster;
using SceneMain.Components.Animations;
using SceneMain.Components.Animations.Monster;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public sealed class MonsterUnitPrefab2D : BaseUnitPrefabWithAnimatorManager2D
    {
        [SerializeField]
        private MonsterFogEyesPositionComponent _eyesPositionComponent;
        [SerializeField]
        private SpriteRenderer _fogEyesRenderer;

        private OverFogRendererComponent _overFogRendererComponent;

        private MonsterAnimatorManager _animatorManager;
        /// <summary>
        /// Null until Init runs, so the base class gets no animator manager before then.
        /// </summary>
        protected override IAnimatorManager AnimatorManager => _animatorManager;

        private MonsterUnit _entity;
        
        public override void Init(IUnit entity)
        {
            base.Init(entity);

            _entity = (MonsterUnit)entity;
            _animatorManager = new MonsterAnimatorManager(_entity, this, Image);
            _overFogRendererComponent = new OverFogRendererComponent(_fogEyesRenderer, _entity, true);
        }

        public override void RotateUnit(Bravator.Core.GameData.Enums.Direction direction)
        {
            base.RotateUnit(direction);
            // The eyes follow the same direction the base rotation was given.
            _eyesPositionComponent.UpdateDirection(direction);
        }
    }
}
