/*
 * Per-cell movement cost, starting at 1; CostField treats byte.MaxValue as blocked.
 */
namespace Bravator.Core.Domain.Pathfinding
{
    public class CostCell
    {
        public byte ApproachingBravatorCost { get; set; } = 1;
    }
}
