/*
 * Base for Arab unit mirrors; adds nothing to the camp mirror base.
 */
namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseArabUnitPrefab2D : BaseCampUnitPrefab2D
    {
    }
}
