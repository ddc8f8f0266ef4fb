/*
 * Trojan bravator animation codes with explicit values from 0 to 11. Most come as Back/Front
 * pairs, while TrojanHorse and TrojanHorseIdle stand alone.
 */
namespace Bravator.Core.Domain.Units.TrojanBravatorBehaviour
{
    public enum TrojanBravatorUnitAnimationCode
    {
        BackTrojanHorseCast = 0,
        FrontTrojanHorseCast = 1,
        BackAttackDead = 2,
        FrontAttackDead = 3,
        BackDeadFall = 4,
        FrontDeadFall = 5,
        BackMove = 6,
        FrontMove = 7,
        TrojanHorse = 8,
        TrojanHorseIdle = 9,
        BackTrojanHorseMove = 10,
        FrontTrojanHorseMove = 11
    }
}
