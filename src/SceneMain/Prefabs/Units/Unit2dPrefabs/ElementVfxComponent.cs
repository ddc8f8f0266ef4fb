/*
 * Applies an element visual effect for a unit. Init passes the unit's element code and the
 * Inspector-set preset to the base UpdateEffect, and SetActive shows or hides the whole object.
 */
using Bravator.Core.Domain;
using Bravator.VisualEffects.SO;
using UnityEngine;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class ElementVfxComponent : ElementVisualEffect
    {
        [SerializeField] private ElementVfxPreset _preset;

        public void Init(BaseUnit unit)
        {
            UpdateEffect(unit.Element.Code, _preset);
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
