// Stands in for the Google Play Games plugin: the signed-in local player, achievements and scores as Unity's
// social interfaces.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public string id
        {
            // Every player gets the fixed id "local", where the plugin gives the signed-in
            // player's Play Games id.
            get { return "local"; }
        }

        public string userName
        {
            // The computer's user account name, not the Play Games display name.
            get { return Environment.UserName; }
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !PlayerLoop.Offline;
            OurUtils.Logger.d("Authenticate: " + authenticated);
            callback(authenticated);
        }
    }

    public class PlayGamesAchievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public int currentSteps { get; set; }
        public DateTime lastReportedDate { get; set; }

        public bool completed
        {
            get { return percentCompleted >= 100.0; }
        }

        public bool hidden
        {
            get { return false; }
        }

        public override string ToString()
        {
            return id + " " + percentCompleted + "% " + currentSteps + " steps " + lastReportedDate;
        }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(string leaderboardId, string userId, long value, DateTime date)
        {
            leaderboardID = leaderboardId;
            userID = userId;
            this.value = value;
            this.date = date;
        }

        public string leaderboardID { get; private set; }
        public string userID { get; private set; }
        public long value { get; private set; }
        public DateTime date { get; private set; }

        public override string ToString()
        {
            return userID + " " + value + " " + date;
        }
    }
}
