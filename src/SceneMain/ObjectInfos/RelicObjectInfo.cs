/*
 * Info panel data for a relic, built from its relic building and that building's collectable
 * wonder: the title comes from the wonder, the description expands the contract with
 * relic-specific text, and the participant slots come from the building.
 */
using System;
using System.Collections.Generic;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Relics;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models.DescriptionBuilders.Helpers;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.ObjectInfos
{
    public class RelicObjectInfo : IObjectInfo
    {
        public string Title { get; }

        public string Description { get; }

        /// <summary>
        /// Set in the constructor from the game data element that matches the relic's Element.
        /// </summary>
        public ElementInfo ElementInfo { get; }
        public WeaponInfo WeaponInfo => null;

        public PotionInfo[] PotionInfos => null;

        public List<IBorealProductInfo> BorealProductInfos => null;

        public List<ParticipantSlotInfo> ParticipantSlotInfos { get; }

        public CircleInfo CircleInfo => null;

        public bool CanChangeDictate => false;

        public string DictateCode => null;

        public bool CanChangeCommander => false;

        public string CommanderCode => null;

        public string[] AreaBuffCodes => null;

        public int? BorealUnitExperience => null;

        /// <summary>
        /// Returns a new empty list on every read.
        /// </summary>
        public List<Perk> Perks => new List<Perk>();

        public IEntityWithAttributes Entity => null;
        public Tuple<string, string>[] OtherStats => null;


        public RelicObjectInfo(IRelic relic)
        {
            Title = LocalizationDataManager.Translate(relic.RelicBuilding.CollectableWonder.TitleTranslation);
            // RelicViewHelper's relic text is passed as an extra argument when the contract and
            // wonder description are expanded.
            Description = ObjectInfoHelper.GetExpandedDescription(relic.RelicBuilding.GetContract(), relic.RelicBuilding.CollectableWonder, RelicViewHelper.GetDescription(relic));
            var elementModel = GameDataManager.Instance.Elements.GetItem(relic.Element);
            ElementInfo = ElementInfoHelper.GetElementInfo(elementModel, 1);
            ParticipantSlotInfos = ObjectInfoHelper.GetParticipantSlotInfos(relic.RelicBuilding, relic.RelicBuilding.CollectableWonder);
        }
    }
}
