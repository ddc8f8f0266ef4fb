/*
 * Event data carrying the cell that has just received its first anti-decoration claim, as sent by
 * the observer.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Messengers;

namespace Bravator.Core.Domain.EventArguments
{
    public class AntiDecorationAddedEventArgs : EventArgs, IEventArgs
    {
        public Cell Cell { get; }

        public AntiDecorationAddedEventArgs(Cell cell)
        {
            Cell = cell;
        }
    }
}
