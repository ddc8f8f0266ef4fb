/*
 * Bravator mirror with an animator manager. Init casts the entity to IBaseBravatorUnit and builds
 * an OverFogRendererComponent from the fog eyes renderer, the unit and true. The component is held
 * in a field.
 */
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseBravatorUnitPrefab2D : BaseUnitPrefabWithAnimatorManager2D
    {
        private IBaseBravatorUnit _unit;

        [SerializeField] private SpriteRenderer _fogEyesRenderer;

        private OverFogRendererComponent _overFogRendererComponent;

        public override void Init(IUnit entity)
        {
            base.Init(entity);

            _unit = (IBaseBravatorUnit) entity;
            _overFogRendererComponent =
                new OverFogRendererComponent(_fogEyesRenderer, _unit, true);
        }
        
    }
}
