/*
 * Entity that can be hidden by fog, with an event carrying the new fog flag.
 */
using System;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IFoggedEntity
    {
        bool IsFogged { get; }
        event Action<bool> OnIsFoggedChanged;
    }
}
