/*
 * Marker interface that adds no members to IEntityPrefabWithGameObject.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IEntity3dPrefab : IEntityPrefabWithGameObject
    {
    }
}
