/*
 * A scene singleton that holds two serialized prefab references and wraps Unity's Instantiate in
 * three generic overloads. Awake publishes the component through the static Instance property and
 * OnDestroy clears it. Callers can rely on Instance only between those two events.
 */
using System;
using SceneMain.Prefabs;
using UnityEngine;

namespace SceneMain
{
    public class GameObjectFactory : MonoBehaviour
    {
        [SerializeField, Header("Prefabs")]
        private TileImagePrefab _tileImage;
        
        [SerializeField]
        private CirclePlatformPrefab _circlePlatformPrefab;
        
        public TileImagePrefab TileImagePrefab
        {
            get { return _tileImage; }
        }
        
        public CirclePlatformPrefab CirclePlatformPrefab
        {
            get { return _circlePlatformPrefab; }
        }

        public static GameObjectFactory Instance { get; private set; } 

        private void Awake()
        {
            Instance = this;
        }

        public T InstantiateObject<T>(T prefab) where T : UnityEngine.Object
        {
            return Instantiate(prefab);
        }
        
        public T InstantiateObject<T>(T prefab, Vector3 position) where T : UnityEngine.Object
        {
            // The overload that takes only a position spawns the object with no rotation, using
            // Quaternion.identity.
            return Instantiate(prefab, position, Quaternion.identity);
        }
        
        public T InstantiateObject<T>(T prefab, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
        {
            return Instantiate(prefab, position, rotation);
        }
        
        private void OnDestroy()
        {
            // Clearing the static reference means callers see null, not a destroyed component,
            // once this object is gone.
            Instance = null;
        }
    }
}
