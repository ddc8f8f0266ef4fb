/*
 * Attack wonder that owns a monster camp and offers the camp's living units as attack targets. Its
 * title comes from the attached building and is null when none is set.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Wonders
{
    public class MonstersLairWonder : IAttackWonder, IWonderWithBuilding
    {
        public MonstersLairWonder(int bounty, int? participantsLimit)
        {
            Bounty = bounty;
            ParticipantsLimit = participantsLimit;
        }

        public int Bounty { get; }
        public string TitleTranslation => Building?.BuildingModel.TitleTranslation;
        public int? ParticipantsLimit { get; }
        public HashSet<IUnit> Participants { get; } = new HashSet<IUnit>();
        public MonsterCamp Camp { get; } = new MonsterCamp();
        public IBuilding Building { get; set; }

        public IEnumerable<IAttackWonderTarget> GetAttackWonderTargets()
        {
            // Keeps only units that are attack wonder targets, then only alive ones. The cast to
            // IAliveEntity throws if such a unit does not implement it.
            return Camp.Units.OfType<IAttackWonderTarget>().Where(x => ((IAliveEntity)x).AliveState == Enums.AliveState.Alive);
        }
    }
}
