using System;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where the results of a leaderboard start.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Results start at the top of the list.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Results start at the current player's score.
        /// </summary>
        PlayerCentered = 2
    }

    /// <summary>
    /// Bound the time frame that results will be shown. The timespan starts at
    /// the current time, and moves backward in time by timespan
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Values start at 1, as in the other leaderboard enums, so a default-initialised field
        /// holds 0 and matches no member; set the time span explicitly.
        /// </summary>
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    /// <summary>
    /// Type of leaderboard.  Public includes scores from all players,
    /// whereas Social only includes results from your friends.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// results from all players (not friends only)
        /// </summary>
        Public = 1,

        /// <summary>
        /// results from the player, and their friends only
        /// </summary>
        Social = 2
    }
}
