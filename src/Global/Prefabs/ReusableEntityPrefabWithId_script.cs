/*
 * Adds an abstract ReusableId of type TId to a reusable entity prefab.
 */
using SceneMain.Prefabs.Interfaces;
namespace Global {
    public abstract class ReusableEntityPrefabWithId<TId> : ReusableEntityPrefab, IReusablePrefabWithId<TId> {
        public abstract TId ReusableId { get; }
    }
}
