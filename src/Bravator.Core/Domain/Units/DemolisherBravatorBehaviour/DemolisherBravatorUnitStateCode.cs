/*
 * State codes that DemolisherBravatorUnit.CreateState returns, numbered from zero.
 */
namespace Bravator.Core.Domain.Units.DemolisherBravatorBehaviour
{
    public enum DemolisherBravatorUnitStateCode
    {
        Idle,
        Following,
        Chasing,
        Destroying,
        Escaping,
        Frozen
    }
}
