/*
 * A destructible building prefab with no behaviour beyond its base.
 */
namespace SceneMain.Prefabs
{
	public class BaseFencePrefab : BaseDestructibleBuildingPrefab
	{
	}
}
