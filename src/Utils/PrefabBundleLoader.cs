using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Use this class for load Prefabs that are inside other Prefabs specialize like: DataModule, ContextWindow etc
    /// </summary>
    public class PrefabBundleLoader
    {
        public static T GetPrefab<T>(string name) where T : Object
        {
            T loadedObject = Resources.Load<T>(name);
            // Resources.Load returns null when no asset of type T exists at this path, and the
            // null is still returned to the caller.
            if (loadedObject == null)
            {
                Debug.LogError("Prefab " + name + " missing");
            }
            return loadedObject;
        }
    }
}
