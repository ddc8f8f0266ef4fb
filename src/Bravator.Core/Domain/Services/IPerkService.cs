/*
 * Exposes mission perks, finds perks by code, and adds a mission perk.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Services
{
    public interface IPerkService
    {
        List<Perk> MissionPerks { get; }
        Perk GetPerk(string perkCode);
        void AddMissionPerk(Perk perk);
    }
}
