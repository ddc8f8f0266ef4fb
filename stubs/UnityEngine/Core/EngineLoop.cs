// Stand-in for Unity's player loop: the world of GameObjects, messages in Unity's order, coroutines, Invoke, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A simulated player loop over a registry of GameObjects. Frame advances Time by FrameTime,
    /// runs pending Starts, and catches up FixedUpdate steps together with Rigidbody steps. It then
    /// sends mouse messages, Update, Invoke calls, coroutine resumes, LateUpdate and OnGUI, and
    /// ends with due destroys and any requested scene load. Messages are found by reflection, and
    /// the per-frame ones go only to started, active and enabled behaviours. A message method that
    /// returns IEnumerator is run as a coroutine. Reset clears all state between runs.
    /// </summary>
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _unstarted = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static string _pendingScene;
        private static GameObject _mouseOver;
        private static readonly List<Component> _tracked = new List<Component>();
        private static List<GameObject> _roots;
        private static Dictionary<GameObject, int> _rootIndex;

        public static Action<string> SceneLoader { get; set; }

        public static string PendingScene
        {
            get { return _pendingScene; }
        }

        // The roots in registration order, kept until an object is added, moved in the hierarchy or destroyed.
        public static IEnumerable<GameObject> Roots()
        {
            return RootList();
        }

        private static List<GameObject> RootList()
        {
            if (_roots == null)
            {
                _roots = _objects.Where(g => !g.Destroyed && g.transform.parent == null).ToList();
                _rootIndex = new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);
                for (var i = 0; i < _roots.Count; i++)
                {
                    _rootIndex[_roots[i]] = i;
                }
            }
            return _roots;
        }

        // Raised on every change of a parent, an active flag or a destroyed object: cached roots and activeInHierarchy are renewed.
        internal static int HierarchyVersion { get; private set; }

        internal static void HierarchyChanged()
        {
            _roots = null;
            HierarchyVersion++;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return _objects.Where(g => !g.Destroyed && !g.transform.Root.gameObject.IsAsset).ToList();
        }

        public static void Reset()
        {
            foreach (var go in _objects.ToList())
            {
                go.Destroyed = true;
                foreach (var c in go.Components)
                {
                    c.Destroyed = true;
                }
            }
            _objects.Clear();
            HierarchyChanged();
            _behaviours.Clear();
            _unstarted.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _tracked.Clear();
            _pendingScene = null;
            _mouseOver = null;
            Time.Reset();
            Resources.Reset();
            Input.Reset();
            Screen.Reset();
            GUI.Reset();
        }

        public static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.BeginFixedStep();
                ForEachActive("FixedUpdate");
                foreach (var body in Tracked<Rigidbody>())
                {
                    body.Step(Time.fixedDeltaTime);
                }
                Resume(c => c.Waiting is WaitForFixedUpdate);
                Time.EndFixedStep();
            }
            RunStarts();
            SendMouseEvents();
            ForEachActive("Update");
            RunInvokes();
            Resume(UpdateReady);
            ForEachActive("LateUpdate");
            GUI.BeginFrame();
            ForEachActive("OnGUI");
            GUI.EndFrame();
            Resume(c => c.Waiting is WaitForEndOfFrame);
            RunDestroys();
            // As in Unity, a scene change waits for the end of the frame, but here every root not
            // kept on load is destroyed at once, without the end-of-frame delay, before
            // SceneLoader builds the new scene.
            if (_pendingScene != null)
            {
                var scene = _pendingScene;
                _pendingScene = null;
                foreach (var root in Roots().Where(r => !r.KeepOnLoad))
                {
                    DestroyNow(root);
                }
                SceneLoader?.Invoke(scene);
            }
        }

        internal static void RequestScene(string name)
        {
            _pendingScene = name;
        }

        internal static void Track(Component component)
        {
            if (component is Rigidbody || component is Camera || component is Collider2D)
            {
                _tracked.Add(component);
            }
        }

        internal static List<T> Tracked<T>() where T : Component
        {
            _tracked.RemoveAll(c => c.Destroyed);
            return _tracked.OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToList();
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
            HierarchyChanged();
        }

        internal static int RootIndex(GameObject go)
        {
            RootList();
            return _rootIndex.TryGetValue(go, out var index) ? index : -1;
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            _objects.Remove(go);
            HierarchyChanged();
            var roots = Roots().ToList();
            if (index >= roots.Count)
            {
                _objects.Add(go);
            }
            else
            {
                // Negative indexes put the object first and indexes past the end put it last: with
                // roots A, B, C, moving B to 0 gives B, A, C, and moving it to 5 gives A, C, B.
                _objects.Insert(_objects.IndexOf(roots[Math.Max(index, 0)]), go);
            }
            HierarchyChanged();
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            var objects = AllObjects().Where(g => includeInactive || g.activeInHierarchy);
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                return objects;
            }
            return objects.SelectMany(g => g.Components).Where(c => !c.Destroyed && type.IsInstanceOfType(c)).ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (_methods.TryGetValue(key, out var found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
            }
            // A miss is cached as null, so later sends of a message the type lacks skip the
            // reflection.
            _methods[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, an exception thrown by a message is logged and the loop goes on;
                // the caller gets null.
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Send(Object target, string message)
        {
            var method = FindMethod(target.GetType(), message, 0);
            if (method == null)
            {
                return;
            }
            var result = Call(target, method, null);
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
            }
        }

        private static void ForEachActive(string message)
        {
            foreach (var b in _behaviours.ToList())
            {
                if (b.Started && b.isActiveAndEnabled)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>
        /// Unlike Unity, only OnMouseEnter, OnMouseExit and OnMouseDown are sent, and only when
        /// Input.MouseChanged is set; the hit is the first 2D collider at the main camera's world
        /// point.
        /// </summary>
        private static void SendMouseEvents()
        {
            if (!Input.MouseChanged)
            {
                return;
            }
            var camera = Camera.main;
            GameObject hit = null;
            if (camera != null)
            {
                var p = camera.ScreenToWorldPoint(Input.mousePosition);
                hit = Physics2D.OverlapPointAll(new Vector2(p.x, p.y)).FirstOrDefault()?.gameObject;
            }
            if (hit != _mouseOver)
            {
                SendToObject(_mouseOver, "OnMouseExit");
                SendToObject(hit, "OnMouseEnter");
                _mouseOver = hit;
            }
            if (Input.GetMouseButtonDown(0))
            {
                SendToObject(hit, "OnMouseDown");
            }
        }

        private static void SendToObject(GameObject go, string message)
        {
            if (go == null)
            {
                return;
            }
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled)
                {
                    Send(mb, message);
                }
            }
        }

        private static void RunStarts()
        {
            foreach (var b in _unstarted.ToList())
            {
                if (!b.Started && b.Awoken && b.isActiveAndEnabled)
                {
                    b.Started = true;
                    _unstarted.Remove(b);
                    Send(b, "Start");
                }
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (!(component is MonoBehaviour mb))
            {
                return;
            }
            _behaviours.Add(mb);
            _unstarted.Add(mb);
            if (mb.gameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        internal static void RegisterClone(MonoBehaviour mb)
        {
            _behaviours.Add(mb);
            _unstarted.Add(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.Awoken)
            {
                mb.Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.isActiveAndEnabled)
            {
                Send(mb, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject root, bool nowActive)
        {
            if (nowActive)
            {
                Visit(root, root);
                return;
            }
            // As in Unity, deactivation sends OnDisable only to behaviours that were awake and
            // enabled and are now inactive, and it stops all of their coroutines.
            var behaviours = WasActive(root, root).SelectMany(g => g.Components.OfType<MonoBehaviour>()).Where(m => !m.Destroyed).ToList();
            var wereEnabled = new HashSet<MonoBehaviour>(behaviours.Where(m => m.Awoken && m.enabled));
            foreach (var mb in behaviours.Where(m => !m.Destroyed && !m.gameObject.activeInHierarchy))
            {
                if (mb.enabled && wereEnabled.Contains(mb))
                {
                    Send(mb, "OnDisable");
                }
                StopCoroutines(mb, c => true);
            }
        }

        private static IEnumerable<GameObject> WasActive(GameObject go, GameObject root)
        {
            if (go != root && !go.activeSelf)
            {
                return Enumerable.Empty<GameObject>();
            }
            return new[] { go }.Concat(go.transform.Children.ToList().SelectMany(child => WasActive(child.gameObject, root)));
        }

        private static void Visit(GameObject go, GameObject root)
        {
            if (go != root && !go.activeSelf)
            {
                return;
            }
            foreach (var mb in go.Components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.Destroyed && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (var child in go.transform.Children.ToList())
            {
                Visit(child.gameObject, root);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            coroutine.Stack.Push(routine);
            _coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in _coroutines.Where(c => c.Owner == (object)owner && match(c)).ToList())
            {
                c.Done = true;
                _coroutines.Remove(c);
            }
        }

        /// <summary>
        /// A coroutine never resumes in the frame it yielded in: a yield return null made in frame
        /// 5 resumes in frame 6's Update pass, and a WaitForSeconds also needs Time.time to reach
        /// ResumeAt.
        /// </summary>
        private static bool UpdateReady(Coroutine c)
        {
            switch (c.Waiting)
            {
                case WaitForFixedUpdate _:
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return c.StepFrame < Time.frameCount && Time.time >= c.ResumeAt;
                case Coroutine inner:
                    return inner.Done;
                default:
                    return c.StepFrame < Time.frameCount;
            }
        }

        private static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in _coroutines.ToList())
            {
                if (!c.Done && ready(c))
                {
                    Advance(c);
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            c.StepFrame = Time.frameCount;
            while (!c.Done)
            {
                if (c.Owner.Destroyed || c.Stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                var top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Waiting = current;
                if (current is WaitForSeconds wait)
                {
                    c.ResumeAt = Time.time + wait.Seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.Done = true;
            _coroutines.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            _invokes.Add(new Invocation { Owner = owner, Name = name, At = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            _invokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return _invokes.Any(i => i.Owner == (object)owner && (name == null || i.Name == name));
        }

        private static void RunInvokes()
        {
            foreach (var i in _invokes.ToList())
            {
                if (i.Owner.Destroyed)
                {
                    _invokes.Remove(i);
                    continue;
                }
                // A call cancelled by an earlier call in this same pass is skipped.
                if (Time.time < i.At || !_invokes.Contains(i))
                {
                    continue;
                }
                // A repeating call runs at most once per frame, so with a rate of 0.01 and frames
                // of about 0.0167 its due time falls further behind Time.time each frame.
                if (i.Repeat > 0f)
                {
                    i.At += i.Repeat;
                }
                else
                {
                    _invokes.Remove(i);
                }
                var method = FindMethod(i.Owner.GetType(), i.Name, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Name + " couldn't be called.");
                    continue;
                }
                Call(i.Owner, method, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var entry in _destroyQueue.ToList())
            {
                if (entry.Value <= Time.time)
                {
                    _destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var all = go.SelfAndDescendants(true).ToList();
                var wereEnabled = all.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<MonoBehaviour>()).Where(m => m.Awoken && m.enabled).ToList();
                foreach (var mb in wereEnabled.Where(m => !m.Destroyed && m.enabled && m.gameObject.activeInHierarchy))
                {
                    Send(mb, "OnDisable");
                }
                foreach (var g in all)
                {
                    foreach (var mb in g.Components.OfType<MonoBehaviour>().Where(m => m.Awoken).ToList())
                    {
                        Send(mb, "OnDestroy");
                    }
                }
                go.transform.parent?.Children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.Destroyed = true;
                    _objects.Remove(g);
                    foreach (var c in g.Components)
                    {
                        Forget(c);
                    }
                }
                HierarchyChanged();
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.Awoken)
                {
                    if (mb.isActiveAndEnabled)
                    {
                        Send(mb, "OnDisable");
                    }
                    Send(mb, "OnDestroy");
                }
                component.gameObject.Components.Remove(component);
                Forget(component);
                return;
            }
            if (obj is ScriptableObject)
            {
                Send(obj, "OnDisable");
                Send(obj, "OnDestroy");
            }
            obj.Destroyed = true;
        }

        private static void Forget(Component c)
        {
            c.Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                _behaviours.Remove(mb);
                _unstarted.Remove(mb);
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
            }
        }

        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Name;
            public float At;
            public float Repeat;
        }
    }
}
