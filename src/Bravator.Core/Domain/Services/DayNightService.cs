/*
 * Alternates the mission between day and night as time is ticked, counts days, and announces each
 * switch through the mission messenger.
 */
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;

namespace Bravator.Core.Domain.Services
{
    public class DayNightService : ITickable
    {
        private readonly MissionMessenger _messenger;
        private readonly World _world;
        private float _time;

        public DayNightService(MissionMessenger messenger, World world)
        {
            _messenger = messenger;
            _world = world;
        }

        public bool IsNight { get; private set; }
        public int DayNumber { get; private set; } = 1;

        public void Tick(float deltaTime)
        {
            _time += deltaTime;
            var length = IsNight ? _world.NightLengthSec : _world.DayLengthSec;
            // A length of zero or less freezes the current phase; otherwise the phase changes only
            // once its full length has built up.
            if (length <= 0f || _time < length)
            {
                return;
            }
            // Subtracting rather than zeroing keeps the overshoot: with a 60 s day and 61.5 s
            // built up, 1.5 s carries into the night. At most one switch happens per tick, even if
            // deltaTime spans several phases.
            _time -= length;
            IsNight = !IsNight;
            if (IsNight)
            {
                var args = new NightStartedEventArgs();
                _messenger.NightStarted(args);
                _messenger.Invoke(args);
            }
            else
            {
                DayNumber++;
                var args = new DayStartedEventArgs();
                _messenger.DayStarted(args);
                _messenger.Invoke(args);
            }
        }
    }
}
