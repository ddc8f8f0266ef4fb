// Stand-in for Unity's SceneManager: loading a scene asks the host (EngineLoop.SceneLoader) to build it anew at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.RequestScene(sceneBuildIndex.ToString());
        }
    }
}
