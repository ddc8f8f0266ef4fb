/*
 * A reusable prefab that also carries a ReusableId of any type TId.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IReusablePrefabWithId<TId> : IReusablePrefab
    {
        TId ReusableId { get; }
    }
}
