/*
 * Unit prefab with only the base unit behaviour.
 */
namespace SceneMain.Prefabs.Units
{
    public class BravatorFlyPrefab : BaseUnitPrefab { }
}
