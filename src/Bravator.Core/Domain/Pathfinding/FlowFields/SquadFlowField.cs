using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Pathfinding.FlowFields
{
    public class SquadFlowField : CellFlowField
    {
        public SquadFlowField(CostField costField, ISquad squad, Point target) : base(costField, target)
        {
            Squad = squad;
        }

        public ISquad Squad { get; }
    }
}
