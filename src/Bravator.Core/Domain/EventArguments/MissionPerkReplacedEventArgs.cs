/*
 * Reports one perk swapped for another under MissionEvent.PerkReplaced; CurrentPerk and NextPerk
 * are filled in constructor order, so swapping the arguments would invert the report.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class MissionPerkReplacedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.PerkReplaced;

        public Perk CurrentPerk { get; }
        public Perk NextPerk { get; }

        public MissionPerkReplacedEventArgs(Perk currentPerk, Perk nextPerk)
        {
            CurrentPerk = currentPerk;
            NextPerk = nextPerk;
        }
    }
}
