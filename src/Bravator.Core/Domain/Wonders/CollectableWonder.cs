/*
 * Collectable wonder with a fixed bounty and an optional participant limit. Its title and target
 * come from the attached building, and are null when no building is set or the building is not a
 * collectable wonder target.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Wonders
{
    public class CollectableWonder : ICollectableWonder, IWonderWithBuilding
    {
        public CollectableWonder(int bounty, int? participantsLimit)
        {
            Bounty = bounty;
            ParticipantsLimit = participantsLimit;
        }

        public int Bounty { get; }
        public string TitleTranslation => Building?.BuildingModel.TitleTranslation;
        public int? ParticipantsLimit { get; }
        public HashSet<IUnit> Participants { get; } = new HashSet<IUnit>();
        public IBuilding Building { get; set; }
        public ICollectableWonderTarget Target => Building as ICollectableWonderTarget;
    }
}
