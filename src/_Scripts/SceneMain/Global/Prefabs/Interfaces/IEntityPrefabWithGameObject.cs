/*
 * Joins IEntityPrefab and IGameObject into one interface without adding any members.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IEntityPrefabWithGameObject : IEntityPrefab, IGameObject
    {
    }
}
