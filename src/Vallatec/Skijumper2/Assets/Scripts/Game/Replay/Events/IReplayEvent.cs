/*
 * Replay event carrying an identifier and the frame it belongs to.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events
{
    public interface IReplayEvent
    {
        int EventId { get; set; }
        int Frame { get; set; }
    }
}
