/*
 * Road part placeholder in the draft building state: it always reports BuildingState.Draft and,
 * since a draft has no built road, its Structure throws NotSupportedException instead of returning
 * one.
 */
using static Core.MissionEnvironment;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using System;
using Bravator.Core.Domain.Elements;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.InstanceItemLists;
using Bravator.Core.Domain.Interfaces;
using Location = Bravator.Core.Common.Location;

namespace SceneMain
{
    public class RoadPartDraft : BaseBuildingDraft, IRoadPart
    {
        public new Road Structure => throw new NotSupportedException("Can't call this for DRAFT building");

        public override BuildingState CurrentBuildingState => BuildingState.Draft;

        public RoadPartDraft(Point location, TileBuilding tileBuilding)
            : base(location, tileBuilding)
        {
        }
    }
}
