// Stand-in for the Unity engine (not the engine itself): events and their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>A listener set in the inspector that takes no argument, whatever the event carries.</summary>
        public void AddVoidPersistentListener(UnityAction call) => listeners.Add(call);

        protected void Call(object arg)
        {
            foreach (Delegate d in listeners.ToArray())
                if (d is UnityAction action) action();
                else d.DynamicInvoke(arg);
        }

        /// <summary>The copy a prefab's instance gets: listeners on the copied objects point at their copies.</summary>
        internal UnityEventBase CopyFor(IDictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in listeners)
                copy.listeners.Add(d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => Call(null);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }
}
