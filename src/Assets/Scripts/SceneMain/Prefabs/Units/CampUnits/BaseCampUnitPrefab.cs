/*
 * A camp unit view that, on its unit's OnRestored event, moves back to the unit's position,
 * becomes active again and refreshes its mirror.
 */
using System;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Units
{
    public class BaseCampUnitPrefab : BaseUnitWithBodyPrefab
    {
        public override void Init<T>(IUnit unit, T unitMirror)
        {
            // Detaches from the previous unit before base.Init replaces Unit, so re-initializing
            // leaves no handler on the old unit.
            if (Unit != null)
                Unit.OnRestored -= Unit_OnRestored;

            base.Init(unit, unitMirror);

            unit.OnRestored += Unit_OnRestored;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Unit.OnRestored -= Unit_OnRestored;
        }

        private void Unit_OnRestored(object sender, EventArgs e)
        {
            // The view reappears at the unit's current position and is shown again before the
            // mirror refresh.
            transform.position = Unit.Position.ToVector3();
            gameObject.SetActive(true);
            UpdateMirror();
        }
    }
}
