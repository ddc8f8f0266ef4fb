/*
 * Caches one flow field per target tile over a shared cost field and counts subscribers per
 * target. Several users can then share a field, and it is dropped when the last one unsubscribes.
 * Get builds a full-mode field on demand without counting a subscriber. Reset drops all fields but
 * keeps the counts.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Pathfinding.FlowFields;

namespace Bravator.Core.Domain.Pathfinding
{
    public class CellFlowFieldObserver
    {
        private readonly CostField _costField;
        private readonly Dictionary<Point, CellFlowField> _fields = new Dictionary<Point, CellFlowField>();
        private readonly Dictionary<Point, int> _subscribers = new Dictionary<Point, int>();

        public CellFlowFieldObserver(CostField costField)
        {
            _costField = costField;
        }

        public bool TrySubscribe(Point target, out CellFlowField field, PathfindingMode mode)
        {
            // An impassable or out-of-range target gets no field and no subscriber count.
            if (!_costField.IsPassable(target))
            {
                field = null;
                return false;
            }

            // A cached field built in another mode is replaced. Subscribers that already hold the
            // old field keep their reference to it.
            if (!_fields.TryGetValue(target, out field) || field.Mode != mode)
            {
                field = new CellFlowField(_costField, target, mode);
                _fields[target] = field;
            }

            _subscribers[target] = _subscribers.TryGetValue(target, out var count) ? count + 1 : 1;
            return true;
        }

        public void Unsubscribe(Point target)
        {
            if (!_subscribers.TryGetValue(target, out var count))
            {
                return;
            }

            if (count > 1)
            {
                _subscribers[target] = count - 1;
                return;
            }

            // Removing the last subscriber also drops the cached field, including one that Get
            // created.
            _subscribers.Remove(target);
            _fields.Remove(target);
        }

        public CellFlowField Get(Point target)
        {
            // An impassable target with no cached field returns null.
            if (!_fields.TryGetValue(target, out var field) && _costField.IsPassable(target))
            {
                field = new CellFlowField(_costField, target, PathfindingMode.Full);
                _fields[target] = field;
            }

            return field;
        }

        public void Reset()
        {
            _fields.Clear();
        }
    }
}
