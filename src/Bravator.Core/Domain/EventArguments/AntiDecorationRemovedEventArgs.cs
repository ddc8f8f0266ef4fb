/*
 * Event data carrying one cell for an anti-decoration removal; unlike tower events, it has no
 * mission event code.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Messengers;

namespace Bravator.Core.Domain.EventArguments
{
    public class AntiDecorationRemovedEventArgs : EventArgs, IEventArgs
    {
        public Cell Cell { get; }

        public AntiDecorationRemovedEventArgs(Cell cell)
        {
            Cell = cell;
        }
    }
}
