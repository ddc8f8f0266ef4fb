/*
 * Declares an empty class with no fields or methods.
 */
namespace SceneMain.SpellRepositories
{
    public class SpellRepository
    {
    }
}
