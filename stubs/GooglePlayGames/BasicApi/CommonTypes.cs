// Stands in for the Google Play Games plugin: response status and loaded leaderboard scores.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        NotAuthorized = -3
    }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(string id, ResponseStatus status, IScore playerScore)
        {
            Id = id;
            Status = status;
            PlayerScore = playerScore;
        }

        public string Id { get; private set; }
        public ResponseStatus Status { get; private set; }

        /// <summary>The signed-in player's score on the board, or null if there is none.</summary>
        public IScore PlayerScore { get; private set; }

        public bool Valid
        {
            get { return Status == ResponseStatus.Success; }
        }

        public override string ToString()
        {
            return "[LeaderboardScoreData: Id=" + Id + ", Status=" + Status + ", PlayerScore=" + PlayerScore + "]";
        }
    }
}
