/*
 * Holds three scene names as constants: main menu, hill results and points summary.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    public static class GameScenes
    {
        public const string MainMenu = "MainMenu";
        public const string HillResults = "HillResults";
        public const string PointsSummary = "PointsSummary";
    }
}
