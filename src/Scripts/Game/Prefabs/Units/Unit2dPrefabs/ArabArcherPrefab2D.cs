/*
 * Archer mirror; all behaviour comes from the Arab warrior base.
 */
namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class ArabArcherPrefab2D : BaseArabWarriorPrefab2D
    {

    }
}
