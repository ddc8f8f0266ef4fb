/*
 * Info panel data for a monsters' lair, taken from its attack wonder: the participant slots go to
 * the base before the body runs, then the title is translated from the wonder and the description
 * is expanded from the building's contract.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.LocalizationData;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.ObjectInfos
{
    public class MonsterLairBuildingObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }

        public override string Description { get; }

        public override Tuple<string, string>[] OtherStats => null;


        public MonsterLairBuildingObjectInfo(MonstersLairBuilding building) : base(building, participantSlotInfos: ObjectInfoHelper.GetParticipantSlotInfos(building, building.AttackWonder))
        {
            Title = LocalizationDataManager.Translate(building.AttackWonder.TitleTranslation);
            Description = ObjectInfoHelper.GetExpandedDescription(building.GetContract(), building.AttackWonder);
        }
    }
}
