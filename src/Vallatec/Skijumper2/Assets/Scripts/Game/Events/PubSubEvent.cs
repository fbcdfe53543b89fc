namespace Vallatec.Skijumper2.Assets.Scripts.Game.Events
{
    /// <summary>
    /// Base of every event sent through EventManager.
    /// </summary>
    public abstract class PubSubEvent
    {
    }
}
