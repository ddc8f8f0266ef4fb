/*
 * Hands handlers the camp that was removed, as an ICamp reference set once.
 */
using System;
using Bravator.Core.Domain.Camps;

namespace Bravator.Core.Domain.EventArguments
{
    public class CampRemovedEventArgs : EventArgs
    {
        public ICamp Camp { get; }

        public CampRemovedEventArgs(ICamp camp)
        {
            Camp = camp;
        }
    }
}
