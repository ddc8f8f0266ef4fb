/*
 * Holds the mission's villages in one list.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Services
{
    public class VillageService : IVillageService
    {
        public List<Village> Villages { get; } = new List<Village>();
    }
}
