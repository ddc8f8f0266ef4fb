/*
 * Result object produced by AreaEffectHelper and drawn by AreaViewController. The area type, tile
 * set and boreal flag are fixed at construction. The id and camp lists start empty and are filled
 * by the helper after construction.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData.Enums;

namespace SceneMain
{
    public class AreaEffectView
    {
        public AreaEffectView(AreaType areaType, HashSet<Point> locations, bool isBoreal = false)
        {
            AreaType = areaType;
            // The set is kept by reference, so later changes to the caller's HashSet change this
            // view's area too.
            Locations = locations;
            IsBoreal = isBoreal;
        }

        public AreaType AreaType { get; }
        public HashSet<Point> Locations { get; }
        public bool IsBoreal { get; }
        public List<Guid> Buildings { get; } = new List<Guid>();
        public List<Guid> Castles { get; } = new List<Guid>();
        public List<IWarriorCamp> Camps { get; } = new List<IWarriorCamp>();
        public List<BorealCamp> BorealCamps { get; } = new List<BorealCamp>();
    }
}
