/*
 * Lists the kinds of session: practice, event, replay and tutorial.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    public enum GameType
    {
        Practice = 0x00,
        Event = 0x01,
        Replay = 0x02,
        Tutorial = 0x03
    }
}
