/*
 * Wraps a single mutable float weight.
 */
namespace Bravator.Core.Domain
{
    public class StatisticWeight
    {
        public float Weight { get; set; }
    }
}
