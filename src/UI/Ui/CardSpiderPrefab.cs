/*
 * Declares an empty class with no fields or methods.
 */
namespace SceneMain.Prefabs
{
    public class CardSpiderPrefab
    {
    }
}
