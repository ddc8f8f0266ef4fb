/*
 * Entity with attributes that also holds a list of perks.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithPerks : IEntityWithAttributes
    {
        List<Perk> Perks { get; }
    }
}
