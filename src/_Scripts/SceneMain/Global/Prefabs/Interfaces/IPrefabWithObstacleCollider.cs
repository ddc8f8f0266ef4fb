/*
 * Turns a prefab's obstacle collider on or off.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IPrefabWithObstacleCollider
    {
        void ChangeObstacleColliderStatus(bool colliderIsActive);
    }
}
