/*
 * Passes the defeated Wave to handlers; this class has no EventCode.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class WaveDefeatedEventArgs : EventArgs
    {
        public Wave Wave { get; }

        public WaveDefeatedEventArgs(Wave wave)
        {
            Wave = wave;
        }
    }
}
