/*
 * Medevac bravator state codes, counted from zero in the order they are declared.
 */
namespace Bravator.Core.Domain.Units.MedevacBravatorBehaviour
{
    public enum MedevacBravatorUnitStateCode
    {
        Idle,
        Following,
        Fighting,
        AccumulatingHealAmount,
        Escaping,
        Frozen
    }
}
