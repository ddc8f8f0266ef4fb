/*
 * Exposes the list of villages in the mission.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Services
{
    public interface IVillageService
    {
        List<Village> Villages { get; }
    }
}
