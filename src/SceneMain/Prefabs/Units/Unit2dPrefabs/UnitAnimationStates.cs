/*
 * Holds one composite format string, DieBy{0}, whose placeholder string.Format fills.
 */
namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public static class UnitAnimationStates
    {
        public const string DieBy = "DieBy{0}";
    }
}
