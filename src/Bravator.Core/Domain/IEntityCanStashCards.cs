/*
 * Entity that keeps stashed card ids and signals when those cards are returned.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain
{
    public interface IEntityCanStashCards
    {
        HashSet<Guid> StashedCards { get; }
        event EventHandler OnStashedCardsReturned;
    }
}
