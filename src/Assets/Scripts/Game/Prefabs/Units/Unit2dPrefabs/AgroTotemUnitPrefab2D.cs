/*
 * Forwards the unit to every UnitHighlightComponent in this object's children. The search includes
 * inactive children, and Init forces the lazy list at once. Each component gets the entity and has
 * its 2D collider placed at Location. Destroyed plays Die after the base handling.
 */
using System.Linq;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class AgroTotemUnitPrefab2D : BaseUnitPrefabWithRegularAnimator2D
    {
        private System.Lazy<System.Collections.Generic.List<UnitHighlightComponent>> _selectableImages;

        public override void Init(IUnit entity)
        {
            base.Init(entity);
            _selectableImages =
                new System.Lazy<System.Collections.Generic.List<UnitHighlightComponent>>(() => gameObject
                    .GetComponentsInChildren<UnitHighlightComponent>(true).ToList());

            // Reading Value here runs the child search, once per Init.
            foreach (UnitHighlightComponent unitHighlightComponent in _selectableImages.Value)
            {
                unitHighlightComponent.Init(entity);
                unitHighlightComponent.UpdateCollider2D(Location);
            }

        }

        public override void Destroyed()
        {
            base.Destroyed();
            
            Die();
        }
    }
}
