using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Host
{
    // Builds the scene that the Unity scene asset would hold: the root components, and a new object for every
    // serialized reference still null (public or [SerializeField] fields of a Unity object type, arrays and lists of them).
    // - A field of a root component gets a new root object; deeper fields get a child of the holder's object.
    // - The object is named after the field; a component type gets an object with that component, filled in turn.
    // - Along one path each type is made once; a field whose type is already on the path stays null, so filling ends.
    // - A field whose name contains "prefab" gets an asset (outside the scene, never woken), as prefabs are.
    // - A null array or list of a Unity object type gets one new element; a non-null one (even empty) is kept.
    // - Abstract types and interfaces stay null. Sprites, materials and other assets are blank placeholders.
    // - The scene gets a main camera and an EventSystem if the filled objects bring none.
    public static class SceneBuilder
    {
        public const string MainScene = "SceneMain.SceneStateController";

        private static readonly Assembly StandIns = typeof(Object).Assembly;

        public static Type FindType(string name)
        {
            var assemblies = new[] { Assembly.Load("Bravator"), StandIns };
            var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition).ToList();
            return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
        }

        public static List<GameObject> Build(IEnumerable<string> rootTypes)
        {
            var roots = new List<GameObject>();
            foreach (var name in rootTypes)
            {
                var type = FindType(name);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogError("Scene: no component type " + name);
                    continue;
                }
                var go = NewObject(type.Name, null, false, roots);
                var component = go.AddComponent(type);
                Fill(component, go, new HashSet<Type> { type }, roots, true);
            }
            if (Object.FindObjectsOfType<Camera>(true).Length == 0)
            {
                var cameraObject = NewObject("Main Camera", null, false, roots);
                cameraObject.tag = "MainCamera";
                cameraObject.transform.position = new Vector3(0f, 0f, -10f);
                cameraObject.AddComponent<Camera>();
            }
            if (Object.FindObjectsOfType<EventSystem>(true).Length == 0)
            {
                var eventObject = NewObject("EventSystem", null, false, roots);
                eventObject.AddComponent<EventSystem>();
                eventObject.AddComponent(FindType("CustomInputModule") ?? typeof(StandaloneInputModule));
            }
            foreach (var root in roots)
            {
                root.SetActive(true);
            }
            return roots;
        }

        private static GameObject NewObject(string name, GameObject holder, bool asset, List<GameObject> roots)
        {
            var go = asset ? GameObject.CreateAsset(name) : new GameObject(name);
            if (holder != null)
            {
                go.transform.SetParent(holder.transform, false);
            }
            else if (!asset)
            {
                go.SetActive(false);
                roots.Add(go);
            }
            return go;
        }

        private static bool Serialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute))
                && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
        }

        private static void Fill(object holder, GameObject holderObject, HashSet<Type> path, List<GameObject> roots, bool atRoot)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = holder.GetType(); type != null && type.Assembly != StandIns && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags).Where(Serialized))
                {
                    var value = field.GetValue(holder);
                    var parent = atRoot ? null : holderObject;
                    var fieldType = field.FieldType;
                    if (typeof(Object).IsAssignableFrom(fieldType))
                    {
                        if (value as Object == null)
                        {
                            field.SetValue(holder, Make(fieldType, field.Name, parent, field.Name, path, roots));
                        }
                    }
                    else if (value == null && ElementType(fieldType) is Type element)
                    {
                        var item = Make(element, field.Name, parent, field.Name, path, roots);
                        if (item != null)
                        {
                            var list = fieldType.IsArray ? (IList)Array.CreateInstance(element, 1) : (IList)Activator.CreateInstance(fieldType);
                            if (fieldType.IsArray)
                            {
                                list[0] = item;
                            }
                            else
                            {
                                list.Add(item);
                            }
                            field.SetValue(holder, list);
                        }
                    }
                    else if (fieldType.IsClass && fieldType.IsDefined(typeof(SerializableAttribute), false) && fieldType.Assembly != StandIns
                        && fieldType.Assembly != typeof(object).Assembly && !path.Contains(fieldType))
                    {
                        if (value == null && fieldType.GetConstructor(Type.EmptyTypes) != null)
                        {
                            value = Activator.CreateInstance(fieldType);
                            field.SetValue(holder, value);
                        }
                        if (value != null)
                        {
                            Fill(value, holderObject, new HashSet<Type>(path) { fieldType }, roots, atRoot);
                        }
                    }
                }
            }
        }

        private static Type ElementType(Type type)
        {
            var element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            return element != null && typeof(Object).IsAssignableFrom(element) ? element : null;
        }

        private static Object Make(Type type, string name, GameObject holder, string fieldName, HashSet<Type> path, List<GameObject> roots)
        {
            if (path.Contains(type) || type.IsAbstract || type.IsInterface || type == typeof(Object) || type == typeof(Component))
            {
                return null;
            }
            var asset = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || holder == null && path.Any(t => typeof(ScriptableObject).IsAssignableFrom(t));
            if (type == typeof(GameObject))
            {
                return NewObject(name, holder, asset, roots);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                var go = NewObject(name, holder, asset, roots);
                return type == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = NewObject(name, holder, asset, roots);
                if (typeof(UnityEngine.UI.Selectable).IsAssignableFrom(type))
                {
                    go.AddComponent<UnityEngine.UI.Image>();
                }
                var component = go.AddComponent(type);
                Fill(component, go, new HashSet<Type>(path) { type }, roots, false);
                return component;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                Fill(so, null, new HashSet<Type>(path) { type }, roots, false);
                return so;
            }
            return Resources.Placeholder(type, name);
        }
    }
}
