/*
 * Passes the camp that was just added to handlers, stored as given.
 */
using System;
using Bravator.Core.Domain.Camps;

namespace Bravator.Core.Domain.EventArguments
{
    public class CampAddedEventArgs : EventArgs
    {
        public ICamp Camp { get; }

        public CampAddedEventArgs(ICamp camp)
        {
            Camp = camp;
        }
    }
}
