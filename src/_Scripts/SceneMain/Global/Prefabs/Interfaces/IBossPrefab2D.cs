/*
 * Declares an interface with no members to implement.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IBossPrefab2D
    {
    }
}
