/*
 * Hands handlers the IChainHit instance that occurred, stored unchanged in a read-only property.
 */
using System;
using Bravator.Core.Domain.ChainHit;

namespace Bravator.Core.Domain.EventArguments
{
    public class ChainHitEventArgs : EventArgs
    {
        public IChainHit ChainHit { get; }

        public ChainHitEventArgs(IChainHit chainHit)
        {
            ChainHit = chainHit;
        }
    }
}
