// Stands in for the Google Play Games plugin: sign-in succeeds as a local player unless the host runs --offline;
// achievements, leaderboard scores and saved games are kept in files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private readonly LocalSavedGameClient savedGame;

        public static bool DebugLogEnabled
        {
            get { return OurUtils.Logger.DebugLogEnabled; }
            set { OurUtils.Logger.DebugLogEnabled = value; }
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        private PlayGamesPlatform()
        {
            savedGame = new LocalSavedGameClient(this);
        }

        /// <summary>Makes the platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        internal bool SignedIn
        {
            get { return user.authenticated; }
        }

        internal static string DataFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayGames"); }
        }

        /// <summary>
        /// Only ids equal to the signed-in local player's id give a profile; the plugin instead
        /// loads profiles for any player ids from the service.
        /// </summary>
        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            callback(userIds.Where(id => SignedIn && id == user.id).Select(id => (IUserProfile)user).ToArray());
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            UpdateAchievement(achievementId, callback, a => a.percentCompleted = Math.Max(a.percentCompleted, progress));
        }

        /// <summary>
        /// Steps are only added, with no total and no unlock; the plugin unlocks an incremental
        /// achievement once its steps reach the total.
        /// </summary>
        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            UpdateAchievement(achievementId, callback, a => a.currentSteps += steps);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(SignedIn ? ReadAchievements().ToArray() : new IAchievement[0]);
        }

        /// <summary>
        /// Logs the stored achievements as text, where the plugin opens the Play Games achievements
        /// screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            if (SignedIn)
            {
                Debug.Log("Achievements:" + string.Concat(ReadAchievements().Select(a => "\n  " + a)));
            }
            else
            {
                Debug.Log("Play Games: not signed in, achievements not shown");
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!SignedIn || string.IsNullOrEmpty(board))
            {
                callback(false);
                return;
            }
            List<PlayGamesScore> scores = ReadScores();
            PlayGamesScore best = scores.FirstOrDefault(s => s.leaderboardID == board && s.userID == user.id);
            if (best == null || score > best.value)
            {
                scores.Remove(best);
                scores.Add(new PlayGamesScore(board, user.id, score, DateTime.Now));
                WriteRows("scores.txt", scores.Select(s => new[] { s.leaderboardID, s.userID, s.value.ToString(CultureInfo.InvariantCulture), s.date.ToString("o") }));
            }
            OurUtils.Logger.d("ReportScore " + board + " " + score);
            callback(true);
        }

        /// <summary>Only the local player keeps scores here, so the top score is the player's best.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // start, rowCount, collection and timeSpan are ignored and only PlayerScore is filled;
            // the plugin's LoadScores also returns up to rowCount entries of the chosen board.
            callback(new LeaderboardScoreData(leaderboardId, SignedIn ? ResponseStatus.Success : ResponseStatus.NotAuthorized,
                SignedIn ? ReadScores().FirstOrDefault(s => s.leaderboardID == leaderboardId && s.userID == user.id) : null));
        }

        /// <summary>
        /// Logs the board's stored scores, highest first, where the plugin opens the Play Games
        /// leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (SignedIn)
            {
                Debug.Log("Leaderboard " + leaderboardId + ":" + string.Concat(ReadScores().Where(s => s.leaderboardID == leaderboardId)
                    .OrderByDescending(s => s.value).Select(s => "\n  " + s)));
            }
            else
            {
                Debug.Log("Play Games: not signed in, leaderboard not shown");
            }
        }

        private void UpdateAchievement(string achievementId, Action<bool> callback, Action<PlayGamesAchievement> change)
        {
            if (!SignedIn || string.IsNullOrEmpty(achievementId))
            {
                callback(false);
                return;
            }
            List<PlayGamesAchievement> achievements = ReadAchievements();
            PlayGamesAchievement achievement = achievements.FirstOrDefault(a => a.id == achievementId);
            if (achievement == null)
            {
                achievements.Add(achievement = new PlayGamesAchievement { id = achievementId });
            }
            change(achievement);
            achievement.lastReportedDate = DateTime.Now;
            WriteRows("achievements.txt", achievements.Select(a => new[] { a.id, a.percentCompleted.ToString(CultureInfo.InvariantCulture),
                a.currentSteps.ToString(CultureInfo.InvariantCulture), a.lastReportedDate.ToString("o") }));
            OurUtils.Logger.d("Achievement " + achievement);
            callback(true);
        }

        private static List<PlayGamesAchievement> ReadAchievements()
        {
            return ReadRows("achievements.txt").Select(r => new PlayGamesAchievement
            {
                id = r[0],
                percentCompleted = double.Parse(r[1], CultureInfo.InvariantCulture),
                currentSteps = int.Parse(r[2], CultureInfo.InvariantCulture),
                lastReportedDate = DateTime.Parse(r[3], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
            }).ToList();
        }

        private static List<PlayGamesScore> ReadScores()
        {
            return ReadRows("scores.txt").Select(r => new PlayGamesScore(r[0], r[1], long.Parse(r[2], CultureInfo.InvariantCulture),
                DateTime.Parse(r[3], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind))).ToList();
        }

        private static IEnumerable<string[]> ReadRows(string file)
        {
            string path = Path.Combine(DataFolder, file);
            return File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Length > 0).Select(l => l.Split('\t')) : new string[0][];
        }

        private static void WriteRows(string file, IEnumerable<string[]> rows)
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllLines(Path.Combine(DataFolder, file), rows.Select(r => string.Join("\t", r)));
        }
    }
}
