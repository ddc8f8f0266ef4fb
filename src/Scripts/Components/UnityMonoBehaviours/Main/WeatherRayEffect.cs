/*
 * Drives the alpha of one weather ray through fade-in, active and fade-out phases, advanced by the
 * caller passing frame time to OnUpdate. Each phase measures time from when ChangeState entered
 * it. Fade turns elapsed time into an alpha by linear interpolation, and fade-out starts from
 * whatever alpha the ray had at that moment. When the fade-out time has passed, OnFadeEnded tells
 * the owner the ray is done.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Helpers;

namespace SceneMain
{
    public class WeatherRayEffect
    {
        private enum WeatherRayEffectState
        {
            Undefined,
            FadingIn,
            Active,
            FadingOut
        }
        
        private const float LowestAlpha = 0f;

        private readonly int _lifetime;
        private readonly int _fadeTime;
        private readonly float _highestRayAlpha;

        private WeatherRayEffectState _currentState;

        private float _elapsedTimeInCurrentState;
        /// <summary>
        /// Captured by ChangeState on entering FadingOut. It is the start alpha of the fade-out and
        /// also scales how long that fade takes.
        /// </summary>
        private float _imageAlphaBeforeFadeOut;

        public Point Location { get; }
        public float Scale { get; }
        
        public float ImageAlpha { get; private set; }

        public event EventHandler OnFadeEnded;

        public WeatherRayEffect(Point location, float scale, int lifetime, int fadeTime, float highestRayAlpha, bool initAtRandomLifetime)
        {
            Location = location;
            Scale = scale;
            _lifetime = lifetime;
            _fadeTime = fadeTime;
            _highestRayAlpha = highestRayAlpha;

            // A ray started at a random point of its life begins fully visible at alpha 1, not at
            // highestRayAlpha.
            ImageAlpha = initAtRandomLifetime ? 1f : LowestAlpha;
            if (initAtRandomLifetime)
            {
                ChangeState(WeatherRayEffectState.Active);
                // Set after ChangeState, which zeroes the elapsed time; in the reverse order the
                // offset would be lost. The value runs from 0 to lifetime minus 1, so rays created
                // together end at different times.
                _elapsedTimeInCurrentState = RandomHelper.TrueRnd.Next(0, _lifetime);
            }
            else
            {
                ChangeState(WeatherRayEffectState.FadingIn);
            }
        }

        public void OnUpdate(float deltaTime)
        {
            // Elapsed time is added after the switch, so the first update in a new state sees
            // zero.
            switch (_currentState)
            {
                case WeatherRayEffectState.FadingIn:
                    if (_elapsedTimeInCurrentState < _fadeTime)
                    {
                        // Example: fadeTime 2, highestRayAlpha 0.8 and elapsed 1 give alpha 0.4.
                        // On the switch to Active the alpha keeps its last interpolated value,
                        // which can sit just below the highest.
                        Fade(LowestAlpha, _highestRayAlpha, _elapsedTimeInCurrentState, _fadeTime);
                    }
                    else
                    {
                        ChangeState(WeatherRayEffectState.Active);
                    }
                    break;
                case WeatherRayEffectState.Active:
                    // Example: with a lifetime of 10, fade-out begins on the first update where
                    // elapsed time exceeds 10.
                    if (_elapsedTimeInCurrentState > _lifetime)
                    {
                        ChangeState(WeatherRayEffectState.FadingOut);
                    }
                    break;
                case WeatherRayEffectState.FadingOut:
                    if (_elapsedTimeInCurrentState < _fadeTime)
                    {
                        // The fade duration is scaled by the starting alpha, and Lerp clamps its
                        // factor to 0..1, so alpha reaches zero early and stays there. Example:
                        // fadeTime 2 and start alpha 0.5 reach zero after 1 second, but the event
                        // waits until 2 seconds.
                        Fade(_imageAlphaBeforeFadeOut, LowestAlpha, _elapsedTimeInCurrentState, _fadeTime * _imageAlphaBeforeFadeOut);
                    }
                    else
                    {
                        // The state stays FadingOut, so the event fires on every later update
                        // until the owner stops calling OnUpdate.
                        OnFadeEnded?.Invoke(this, EventArgs.Empty);
                    }
                    break;
                case WeatherRayEffectState.Undefined:
                // Undefined is the state before the constructor sets one; reaching this branch
                // throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            _elapsedTimeInCurrentState += deltaTime;
        }

        /// <summary>
        /// Restarts fade-out from the current alpha and resets its timer, even if a fade-out is
        /// already running.
        /// </summary>
        public void ForceFadeOut()
        {
            ChangeState(WeatherRayEffectState.FadingOut);
        }

        private void ChangeState(WeatherRayEffectState state)
        {
            _currentState = state;
            _elapsedTimeInCurrentState = 0;

            if (state == WeatherRayEffectState.FadingOut)
            {
                _imageAlphaBeforeFadeOut = ImageAlpha;
            }
        }

        private void Fade(float from, float to, float elapsedTime, float secondsToFinish)
        {
            float calcTime = elapsedTime / secondsToFinish;

            float progress = UnityEngine.Mathf.Lerp(from, to, calcTime);
            ImageAlpha = progress;
        }
    }
}
