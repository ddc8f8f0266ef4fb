/*
 * Enumerates prefab kinds, each of Bravator, Warrior and Monster in a 2d and a 3d variant.
 */
namespace Enums {
    public enum EntityPrefabType {
        Bravator2d,
        Bravator3d,
        Warrior2d,
        Warrior3d,
        Monster3d,
        Monster2d,
    }
}
