/*
 * Holds one string constant, Die, for use as an animation name.
 */
namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public static class DefaultAnimations
    {
        public const string Die = "Die";
    }
}
