// Stand-in for Unity's Resources: every asset asked for is a blank placeholder of the asked type with the asked name, the same one each time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        // Set by the host: fills a loaded prefab's references as the prefab asset would hold them.
        public static Action<Object> Loaded;

        internal static void Reset()
        {
            _loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (!_loaded.TryGetValue((path, type), out var asset) || asset == null)
            {
                asset = Placeholder(type, Path.GetFileName(path));
                _loaded[(path, type)] = asset;
                Loaded?.Invoke(asset);
            }
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return string.IsNullOrEmpty(path) ? new T[0] : new[] { (T)Load(path.TrimEnd('/') + "/" + Path.GetFileName(path.TrimEnd('/')) + "_0", typeof(T)) };
        }

        public static Object Placeholder(Type type, string name)
        {
            Object asset;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                asset = GameObject.CreateAsset(name);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                // A prefab asked for by an abstract type holds the component its name gives (DefaultBravatorPrefab2D for BaseUnitPrefab2D),
                // else the plain one that derives from it (BaseDestructibleBuildingPrefab for BaseBuildingPrefab).
                var kinds = type.IsAbstract ? type.Assembly.GetTypes().Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && type.IsAssignableFrom(t)).OrderBy(t => t.Name).ToList() : null;
                var held = kinds?.FirstOrDefault(t => t.Name == name) ?? kinds?.FirstOrDefault(t => t.BaseType == type);
                asset = GameObject.CreateAsset(name).AddComponent(held ?? type);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ScriptableObject.CreateInstance(type);
            }
            else
            {
                asset = type.GetConstructor(Type.EmptyTypes) != null || type.GetConstructors(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Any(c => c.GetParameters().Length == 0)
                    ? (Object)Activator.CreateInstance(type, true)
                    : (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
            asset.name = name;
            return asset;
        }
    }
}
