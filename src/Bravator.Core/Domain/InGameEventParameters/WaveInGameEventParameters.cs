/*
 * Event payload that carries the wave concerned, set once when constructed.
 */
namespace Bravator.Core.Domain.InGameEventParameters
{
    public class WaveInGameEventParameters : IInGameEventParameters
    {
        public Wave Wave { get; }

        public WaveInGameEventParameters(Wave wave)
        {
            Wave = wave;
        }
    }
}
