using System;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Events
{
    /// <summary>
    /// Publish/subscribe by event type; one instance for the whole run, kept over scene loads.
    /// Raise calls the listeners that were registered when it started, so a listener may remove
    /// itself (or another) while its event is raised.
    /// </summary>
    public class EventManager
    {
        public delegate void EventDelegate<T>(T e) where T : PubSubEvent;

        private static EventManager instance;

        private readonly Dictionary<Type, Action<PubSubEvent>> delegates = new Dictionary<Type, Action<PubSubEvent>>();
        private readonly Dictionary<Delegate, Action<PubSubEvent>> lookup = new Dictionary<Delegate, Action<PubSubEvent>>();

        public static EventManager Instance
        {
            get { return instance ?? (instance = new EventManager()); }
        }

        /// <summary>
        /// Adding the same listener twice keeps one.
        /// </summary>
        public void AddListener<T>(EventDelegate<T> listener) where T : PubSubEvent
        {
            if (lookup.ContainsKey(listener))
            {
                return;
            }
            Action<PubSubEvent> call = e => listener((T)e);
            lookup[listener] = call;
            Action<PubSubEvent> existing;
            delegates[typeof(T)] = delegates.TryGetValue(typeof(T), out existing) ? existing + call : call;
        }

        public void RemoveListener<T>(EventDelegate<T> listener) where T : PubSubEvent
        {
            Action<PubSubEvent> call;
            if (!lookup.TryGetValue(listener, out call))
            {
                return;
            }
            lookup.Remove(listener);
            Action<PubSubEvent> rest = delegates[typeof(T)] - call;
            if (rest == null)
            {
                delegates.Remove(typeof(T));
            }
            else
            {
                delegates[typeof(T)] = rest;
            }
        }

        public void Raise(PubSubEvent e)
        {
            Action<PubSubEvent> call;
            if (delegates.TryGetValue(e.GetType(), out call))
            {
                call(e);
            }
        }
    }
}
