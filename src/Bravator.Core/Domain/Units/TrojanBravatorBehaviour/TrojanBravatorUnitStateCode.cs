/*
 * Trojan bravator state codes; Idle is zero and the rest follow in order.
 */
namespace Bravator.Core.Domain.Units.TrojanBravatorBehaviour
{
    public enum TrojanBravatorUnitStateCode
    {
        Idle,
        Following,
        Fighting,
        Escaping,
        Frozen,
        HidingInTrojanHorse,
        Inside
    }
}
