/*
 * Adds nothing to BaseHealthView; all of its behaviour is inherited.
 */
namespace SceneMain.Prefabs
{
    public class HealthView : BaseHealthView
    {
    }
}
