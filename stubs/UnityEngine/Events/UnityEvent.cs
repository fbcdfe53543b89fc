// Stand-in for the Unity engine API: UnityEngine.Events (UnityAction delegates and UnityEvent with runtime
// listeners called in the order they were added).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected IEnumerable<T> Listeners<T>()
        {
            foreach (var d in listeners.ToArray()) yield return (T)(object)d;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke()
        {
            foreach (var call in Listeners<UnityAction>()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (var call in Listeners<UnityAction<T0>>()) call(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (var call in Listeners<UnityAction<T0, T1, T2>>()) call(arg0, arg1, arg2);
        }
    }
}
