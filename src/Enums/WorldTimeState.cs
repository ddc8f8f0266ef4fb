/*
 * Holds two-state enums for the wave indicator (Preparing, Spawn) and for world time (Day, Night).
 */
namespace Enums {
    public enum WaveIndicatorState {
        Preparing,
        Spawn
    }
    public enum WorldTimeState {
        Day,
        Night
    }
}
