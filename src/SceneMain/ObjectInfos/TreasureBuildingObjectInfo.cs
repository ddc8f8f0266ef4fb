/*
 * Info panel data for a treasure building, implemented directly on IObjectInfo: the title,
 * description and participant slots vary, and every other member is a fixed null, false or empty
 * value.
 */
using System;
using System.Collections.Generic;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.ObjectInfos
{
    public class TreasureBuildingObjectInfo : IObjectInfo
    {
        public string Title { get; }

        public string Description { get; }

        public List<ParticipantSlotInfo> ParticipantSlotInfos { get; }

        public ElementInfo ElementInfo => null;

        public WeaponInfo WeaponInfo => null;

        public PotionInfo[] PotionInfos => null;

        public List<IBorealProductInfo> BorealProductInfos => null;

        public CircleInfo CircleInfo => null;

        public bool CanChangeDictate => false;

        public string DictateCode => null;

        public bool CanChangeCommander => false;

        public string CommanderCode => null;

        /// <summary>
        /// Returns a new empty list on every read.
        /// </summary>
        public List<Perk> Perks => new List<Perk>();

        public string[] AreaBuffCodes => null;

        public int? BorealUnitExperience => null;

        public Tuple<string, string>[] OtherStats => null;

        public IEntityWithAttributes Entity => null;

        public TreasureBuildingObjectInfo(TreasureBuilding treasureBuilding)
        {
            // The building's Title is passed through translation as a key, unlike the castle info,
            // which shows its Title as-is.
            Title = LocalizationDataManager.Translate(treasureBuilding.Title);
            // The description and the slots both come from the building's collectable wonder, with
            // the description expanded from the building's contract.
            Description = ObjectInfoHelper.GetExpandedDescription(treasureBuilding.GetContract(), treasureBuilding.CollectableWonder);
            ParticipantSlotInfos = ObjectInfoHelper.GetParticipantSlotInfos(treasureBuilding, treasureBuilding.CollectableWonder);
        }
    }
}
