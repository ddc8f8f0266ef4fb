/*
 * Coarse activity that the units' CreateState methods map onto their own state codes.
 */
namespace Bravator.Core.Domain.Units
{
    public enum UnitActivity
    {
        Idle,
        Moving,
        Fighting
    }
}
