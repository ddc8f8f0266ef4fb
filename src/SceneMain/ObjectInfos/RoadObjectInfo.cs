/*
 * Info panel data for a road: the base gets only the entity, the title is the translated fixed key
 * "Road", and there is no description and there are no stat rows.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.LocalizationData;

namespace SceneMain.ObjectInfos
{
    public class RoadObjectInfo : BaseObjectInfo
    {
        public override string Title { get; }

        public override string Description => null;

        public override Tuple<string, string>[] OtherStats => null;


        public RoadObjectInfo(Road entity) : base(entity)
        {
            Title = LocalizationDataManager.Translate("Road");
        }
    }
}
