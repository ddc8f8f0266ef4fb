/*
 * A cell flow field that also records its squad. The base constructor computes the field before
 * Squad is assigned.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Pathfinding.FlowFields
{
    public class SquadFlowField : CellFlowField
    {
        public SquadFlowField(CostField costField, ISquad squad, Point target, PathfindingMode mode) : base(costField, target, mode)
        {
            Squad = squad;
        }

        public ISquad Squad { get; }
    }
}
