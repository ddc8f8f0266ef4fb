// Stand-in for Unity's UnityEvent and UnityAction: listener lists that UI components invoke.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listener lists for UI events: AddListener keeps a delegate in a table keyed by the event,
    /// and Invoke calls a snapshot of them in order; unlike Unity, there are no persistent
    /// listeners set in the inspector.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Runtime listeners are kept outside the event, so a copy made by Instantiate starts without them, as in Unity.
        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> _listeners = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        protected List<Delegate> Listeners
        {
            get { return _listeners.GetValue(this, e => new List<Delegate>()); }
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                Listeners.Add(call);
            }
        }

        protected void Remove(Delegate call)
        {
            Listeners.RemoveAll(d => d.Equals(call));
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
