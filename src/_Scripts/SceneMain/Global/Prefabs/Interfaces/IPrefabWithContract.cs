/*
 * Adds or removes a contract flag shown on a prefab.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IPrefabWithContract
    {
        void AddContractFlag();
        void RemoveContractFlag();
    }
}
