/*
 * Base for camp unit mirrors; adds nothing to the animator manager base.
 */
namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseCampUnitPrefab2D : BaseUnitPrefabWithAnimatorManager2D
    {
    }
}
