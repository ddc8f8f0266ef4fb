/*
 * Enumerates BorealIntention values, from Undefined at zero through shopping, hunting, treasure,
 * support and relic tasks.
 */
namespace Enums {
    public enum BorealIntention {
        Undefined,
        NonDisplayable,
        Shopping,
        HuntingMonsters,
        HuntingBravator,
        FindingTreasure,
        Supporting,
        FindingRelic,
        DeliveringRelic
    }
}
