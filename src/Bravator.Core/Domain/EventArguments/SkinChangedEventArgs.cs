/*
 * Names the new skin as a plain string; no check is made on it.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class SkinChangedEventArgs : EventArgs
    {
        public string SkinName { get; }

        public SkinChangedEventArgs(string skinName)
        {
            SkinName = skinName;
        }
    }
}
