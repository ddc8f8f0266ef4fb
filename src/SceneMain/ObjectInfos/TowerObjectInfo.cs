/*
 * Info panel data for a tower: the title and description are both translated from the building
 * model's keys with Translate, without the literal-description or holiday power steps used for
 * buildings, and there are no stat rows.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.LocalizationData;

namespace SceneMain.ObjectInfos
{
    public class TowerObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }

        public override string Description { get; }

        public override Tuple<string, string>[] OtherStats => null;


        /// <inheritdoc />
        public TowerObjectInfo(Tower entity) : base(entity)
        {
            Title = LocalizationDataManager.Translate(entity.BuildingModel.TitleTranslation);
            Description = LocalizationDataManager.Translate(entity.BuildingModel.DescriptionTranslation);
        }
    }
}
