/*
 * A positioned slot with its own identifier that holds at most one relic. It counts as active only
 * when the installed relic's building is in the Activated state.
 */
using System;
using UnityEngine;

namespace Bravator.Core.Domain.Relics
{
    public class RelicSlot
    {
        public RelicSlot(Vector2 position)
        {
            Position = position;
        }

        public Guid Id { get; } = Guid.NewGuid();
        public Vector2 Position { get; }
        public IRelic Relic { get; private set; }
        public bool IsActive => Relic?.RelicBuilding != null && Relic.RelicBuilding.State == RelicBuildingState.Activated;

        /// <summary>
        /// Replaces any installed relic; passing null empties the slot.
        /// </summary>
        public void Install(IRelic relic)
        {
            Relic = relic;
        }
    }
}
