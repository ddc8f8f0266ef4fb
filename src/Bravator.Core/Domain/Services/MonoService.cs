/*
 * Advances every registered tickable by a speed-scaled time step and keeps the total scaled time
 * since start.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Services
{
    public class MonoService
    {
        private readonly List<ITickable> _tickables = new List<ITickable>();

        public float TimeSinceStart { get; private set; }

        public void Register(ITickable tickable)
        {
            // Duplicate registrations are ignored, so no object ticks twice in one frame.
            if (!_tickables.Contains(tickable))
            {
                _tickables.Add(tickable);
            }
        }

        public void Remove(ITickable tickable)
        {
            _tickables.Remove(tickable);
        }

        public void Tick(float gameSpeed, float deltaTime)
        {
            var dt = gameSpeed * deltaTime;
            // A scaled step of zero or less, as at zero speed, skips the whole tick, including the
            // clock.
            if (dt <= 0f)
            {
                return;
            }
            TimeSinceStart += dt;
            // Loops over a copy so tickables can register or be removed during a tick; those
            // changes take effect next tick.
            foreach (var tickable in _tickables.ToArray())
            {
                tickable.Tick(dt);
            }
        }
    }
}
