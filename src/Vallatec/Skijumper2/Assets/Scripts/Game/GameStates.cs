/*
 * Holds the game's state names as string constants, covering menus, hill selection and preview,
 * gameplay, results, records, replays, rewards and the world cup. MainMenu, HillResults and
 * PointsSummary have the same text as the scene names in GameScenes.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    public static class GameStates
    {
        public const string Ads = "Ads";
        public const string Credits = "Credits";
        public const string GameMode = "GameMode";
        public const string Gameplay = "Gameplay";
        public const string Hills = "Hills";
        public const string HillPreview = "HillPreview";
        public const string HillRecords = "HillRecords";
        public const string HillResults = "HillResults";
        public const string HillSelect = "HillSelect";
        public const string MainMenu = "MainMenu";
        public const string PlayerInfo = "PlayerInfo";
        public const string Reward = "Reward";
        public const string Replays = "Replays";
        public const string PointsSummary = "PointsSummary";
        public const string WorldCup = "WorldCup";
        public const string ReplayPlayer = "ReplayPlayer";
    }
}
