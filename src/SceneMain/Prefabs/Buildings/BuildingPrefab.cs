/*
 * A concrete non-destructible building prefab with no behaviour of its own.
 */
namespace SceneMain.Prefabs.Buildings
{
    public class BuildingPrefab : BaseNonDestructibleBuildingPrefab
    {
    }
}
