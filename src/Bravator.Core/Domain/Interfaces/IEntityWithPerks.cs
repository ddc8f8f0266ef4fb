using System.Collections.Generic;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithPerks
    {
        List<Perk> Perks { get; }
    }
}
