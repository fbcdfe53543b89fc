/*
 * Contract for objects that attach and detach their event subscriptions as a pair.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game.Events
{
	public interface IEventHandler
	{
		void SubscribeEvents();
		void UnsubscribeEvents();
	}
}
