/*
 * Raises a strike event for each hit it deals.
 */
using System;
using Bravator.Core.Domain.EventArguments;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IDamageSource
    {
        event EventHandler<StrikeEventArgs> OnStrike;
    }
}
