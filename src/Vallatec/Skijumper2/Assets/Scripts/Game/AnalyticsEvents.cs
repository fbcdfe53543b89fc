/*
 * Holds the fixed names under which the game reports analytics events, as string constants.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Names of the analytics events the game sends.
    /// </summary>
    public static class AnalyticsEvents
    {
        /// <summary>
        /// The string values are what gets sent, not the constant names, so renaming a constant
        /// keeps the sent name.
        /// </summary>
        public const string Player_Created = "Player_Created";
        public const string CoinsRewarded = "CoinsRewarded";
        public const string Player_Cheat = "Player_Cheat";
        public const string Player_ExperienceLevelAchieved = "Player_ExperienceLevelAchieved";
        public const string JumpStatistics = "JumpStatistics";
        public const string JumpDistance = "JumpDistance";
        public const string HillUnlocked = "HillUnlocked";
    }
}
