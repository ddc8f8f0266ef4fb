/*
 * Draft of a non-road building at a map location; it adds nothing and passes both arguments to its
 * base.
 */
#region

using Bravator.Core.Common;
using Bravator.Core.Domain;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs;
using UnityEngine;
using Point = Bravator.Core.Common.Point;

#endregion

namespace SceneMain
{
    public class BuildingDraft : BaseBuildingDraft
    {
        public BuildingDraft(Point location, TileBuilding tileBuilding)
            : base(location, tileBuilding) {}
    }
}
