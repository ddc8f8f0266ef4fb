/*
 * Passes the Status that was removed to handlers, stored unchanged.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class StatusRemovedEventArgs : EventArgs
    {
        public Status Status { get; }

        public StatusRemovedEventArgs(Status status)
        {
            Status = status;
        }
    }
}
