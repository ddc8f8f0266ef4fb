using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Pathfinding.FlowFields;

namespace Bravator.Core.Domain.Pathfinding
{
    public class SquadFlowFieldObserver
    {
        private readonly CostField _costField;
        private readonly Dictionary<ISquad, SquadFlowField> _fields = new Dictionary<ISquad, SquadFlowField>();

        public SquadFlowFieldObserver(CostField costField)
        {
            _costField = costField;
        }

        public bool TrySubscribe(ISquad squad, out SquadFlowField field, PathfindingMode mode)
        {
            field = null;
            if (squad == null || squad.Units.Count == 0 || !_costField.IsPassable(squad.Units[0].Location))
            {
                return false;
            }

            if (!_fields.TryGetValue(squad, out field))
            {
                field = new SquadFlowField(_costField, squad, squad.Units[0].Location);
                _fields[squad] = field;
            }

            return true;
        }

        public void Unsubscribe(ISquad squad)
        {
            if (squad != null)
            {
                _fields.Remove(squad);
            }
        }
    }
}
