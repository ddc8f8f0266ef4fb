/*
 * Turns a prefab's dynamic collider on or off.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IPrefabWithDynamicCollider
    {
        void ChangeDynamicColliderStatus(bool colliderIsActive);
    }
}
