/*
 * Creates perks from game data by code and keeps the mission's active perks, publishing an event
 * when a perk is added or removed.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;

namespace Bravator.Core.Domain.Services
{
    public class PerkService : IPerkService
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _messenger;

        public PerkService(IGameDataManager gameDataManager, MissionMessenger messenger)
        {
            _gameDataManager = gameDataManager;
            _messenger = messenger;
        }

        public List<Perk> MissionPerks { get; } = new List<Perk>();

        public Perk GetPerk(string perkCode)
        {
            // Each call builds a new Perk, so two lookups of one code give separate instances;
            // unknown codes give null.
            return _gameDataManager.Perks.TryGetItem(perkCode, out var model) ? new Perk(model) : null;
        }

        public void AddMissionPerk(Perk perk)
        {
            // Null perks are ignored; duplicates are not checked.
            if (perk == null)
            {
                return;
            }
            MissionPerks.Add(perk);
            _messenger.Invoke(new MissionPerkAddedEventArgs(perk));
        }

        public void RemoveMissionPerk(Perk perk)
        {
            // Only a perk actually in the list raises the removed event.
            if (MissionPerks.Remove(perk))
            {
                _messenger.Invoke(new MissionPerkRemovedEventArgs(perk));
            }
        }
    }
}
