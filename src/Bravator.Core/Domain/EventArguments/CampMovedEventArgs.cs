/*
 * Tells handlers which camp moved; only the camp is passed, not its old or new position.
 */
using System;
using Bravator.Core.Domain.Camps;

namespace Bravator.Core.Domain.EventArguments
{
    public class CampMovedEventArgs : EventArgs
    {
        public ICamp Camp { get; }

        public CampMovedEventArgs(ICamp camp)
        {
            Camp = camp;
        }
    }
}
