/*
 * Countdown driven by the caller passing in frame time. TryStopOnTick returns true once, on the
 * tick where elapsed time reaches the duration, and then stops the timer.
 */
namespace Bravator.Core.Common
{
    public class Timer
    {
        private readonly float _durationSec;
        private float _elapsedSec;

        private bool _isStopped;

        public Timer(float durationSec, bool isStopped = false)
        {
            _durationSec = durationSec;
            _isStopped = isStopped;
        }

        public void Start()
        {
            _elapsedSec = 0;
            _isStopped = false;
        }

        public void Stop()
        {
            _isStopped = true;
        }

        /// <summary>
        /// With duration 1 and ticks of 0.6, the first tick returns false and the second true.
        /// Later ticks return false until Start clears the elapsed time.
        /// </summary>
        public bool TryStopOnTick(float deltaTime)
        {
            if (_isStopped)
            {
                return false;
            }

            _elapsedSec += deltaTime;
            if (_elapsedSec < _durationSec)
            {
                return false;
            }

            Stop();
            return true;
        }
    }
}
