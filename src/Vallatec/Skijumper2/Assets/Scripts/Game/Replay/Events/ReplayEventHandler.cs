/*
 * Abstract base for components that react to replayed events. Subscribing registers
 * OnReplayEventOccurred with the shared EventManager for ReplayEventInvokeEvent, and unsubscribing
 * removes it. Subclasses decide what each invoked event does.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events
{
    public abstract class ReplayEventHandler : EventHandler
    {
        public override void SubscribeEvents()
        {
            EventManager.Instance.AddListener<ReplayEventInvokeEvent>(OnReplayEventOccurred);
        }

        public override void UnsubscribeEvents()
        {
            EventManager.Instance.RemoveListener<ReplayEventInvokeEvent>(OnReplayEventOccurred);
        }

        protected abstract void OnReplayEventOccurred(ReplayEventInvokeEvent e);
    }
}
