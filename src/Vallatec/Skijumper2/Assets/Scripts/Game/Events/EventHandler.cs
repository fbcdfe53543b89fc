using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Events
{
    /// <summary>
    /// A component that listens while it is enabled: it subscribes on OnEnable and unsubscribes on OnDisable.
    /// </summary>
    public abstract class EventHandler : MonoBehaviour, IEventHandler
    {
        public virtual void SubscribeEvents()
        {
        }

        public virtual void UnsubscribeEvents()
        {
        }

        protected virtual void OnEnable()
        {
            SubscribeEvents();
        }

        protected virtual void OnDisable()
        {
            UnsubscribeEvents();
        }
    }
}
