/*
 * Entity with rune perks and a slot count; CanAddRune can be queried before AddRune is called.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithRunes
    {
        List<Perk> RunePerks { get; }
        int RuneSlotCount { get; }
        bool CanAddRune(string runeCode);
        void AddRune(string runeCode);
    }
}
