/*
 * Two enums: game time states, covering stop, two kinds of pause, three speeds and UnInit, and a
 * smaller PlayerTimeState with three speeds and Pause.
 */
namespace Enums {
    public enum GameTimeState {
        Stop,
        Pause,
        UiPause,
        SpeedX1,
        SpeedX2,
        SpeedX3,
        UnInit,
    }
    public enum PlayerTimeState {
        SpeedX1,
        SpeedX2,
        SpeedX3,
        Pause
    }
}
