/*
 * Enumerates sign types numbered from 1, so Resurrection is 1 and LevelUp is 6.
 */
namespace Enums {
    public enum SignType {
        Resurrection = 1,
        Reveal,
        InstantKill,
        Heal,
        Soul,
        LevelUp
    }
}
