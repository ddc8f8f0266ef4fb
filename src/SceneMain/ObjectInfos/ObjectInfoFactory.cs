/*
 * Maps a scene entity to the info object that its panel shows, or to null when no case matches.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Relics;
using Bravator.Core.Domain.Units;

namespace SceneMain.ObjectInfos
{
    public static class ObjectInfoFactory
    {
        public static IObjectInfo GetObjectInfo(IEntity entity)
        {
            // Cases are tested top to bottom and the first match wins, so an entity that matches
            // several patterns, such as one that is both IBorealUnit and IUnit, gets the earlier
            // case. BuildingCastle and Building share BuildingObjectInfo, and a null entity falls
            // to the default null.
            return entity switch
            {
                MonstersLairBuilding monstersLairBuilding => new MonsterLairBuildingObjectInfo(monstersLairBuilding),
                TreasureBuilding treasureBuilding => new TreasureBuildingObjectInfo(treasureBuilding),
                BuildingCastle buildingCastle => new BuildingObjectInfo(buildingCastle),
                Building building => new BuildingObjectInfo(building),
                Camp camp => new CampObjectInfo(camp),
                IllusionaryCamp illusionaryCamp => new IllusionaryCampObjectInfo(illusionaryCamp),
                Road road => new RoadObjectInfo(road),
                Castle castle => new CastleObjectInfo(castle),
                Tower tower => new TowerObjectInfo(tower),
                IRelic relic => new RelicObjectInfo(relic),
                CirclePlatform circlePlatform => new CirclePlatformObjectInfo(circlePlatform),
                IBorealUnit borealUnit => new BorealUnitObjectInfo(borealUnit),
                IUnit unit => new UnitObjectInfo(unit),
                _ => null
            };
        }
    }
}
