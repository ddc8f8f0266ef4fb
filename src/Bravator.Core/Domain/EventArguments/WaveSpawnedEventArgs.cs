/*
 * Hands handlers the Wave that was just spawned, set once.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class WaveSpawnedEventArgs : EventArgs
    {
        public Wave Wave { get; }

        public WaveSpawnedEventArgs(Wave wave)
        {
            Wave = wave;
        }
    }
}
