/*
 * Infantry uses only the camp unit base behaviour.
 */
namespace SceneMain.Prefabs.Units
{
    public class InfantryPrefab : BaseCampUnitPrefab { }
}
