/*
 * Keeps one flow field per squad, built over a shared cost field and aimed at the tile under the
 * squad's first aim. TrySubscribe rounds that aim to a tile and refuses a squad with no aim or an
 * impassable tile. Otherwise it returns the cached field, or builds a new one when the target tile
 * or the mode differs. Unsubscribe drops a squad's field, so the next subscription builds a new
 * one.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Pathfinding.FlowFields;
using UnityEngine;

namespace Bravator.Core.Domain.Pathfinding
{
    public class SquadFlowFieldObserver
    {
        private readonly CostField _costField;
        /// <summary>
        /// Holds one entry per squad, and the whole entry is replaced when the target or the mode
        /// changes.
        /// </summary>
        private readonly Dictionary<ISquad, SquadFlowField> _fields = new Dictionary<ISquad, SquadFlowField>();

        public SquadFlowFieldObserver(CostField costField)
        {
            _costField = costField;
        }

        public bool TrySubscribe(ISquad squad, out SquadFlowField field, PathfindingMode mode)
        {
            field = null;
            var aim = squad?.Aims.FirstOrDefault();
            var location = aim == null ? Point.Center : new Point(Mathf.RoundToInt(aim.Position.x), Mathf.RoundToInt(aim.Position.y));
            // A null squad or one with no aims also ends up here, and a refusal leaves any cached
            // field for that squad in place.
            if (aim == null || !_costField.IsPassable(location))
            {
                return false;
            }

            // Reuse needs both the same mode and the same tile: an aim at (3.6, -1.2) rounds to
            // (4, -1), and any other tile rebuilds the field.
            if (!_fields.TryGetValue(squad, out field) || field.Mode != mode || !field.Target.Equals(location))
            {
                field = new SquadFlowField(_costField, squad, location, mode);
                _fields[squad] = field;
            }

            return true;
        }

        public void Unsubscribe(ISquad squad)
        {
            if (squad != null)
            {
                // Removing a squad that isn't in the dictionary has no effect.
                _fields.Remove(squad);
            }
        }
    }
}
