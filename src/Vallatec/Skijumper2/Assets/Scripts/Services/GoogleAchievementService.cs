/*
 * Tracks Google Play Games achievements. Unlocks are reported at full progress and cached locally
 * once confirmed. Incremental steps are summed in memory and sent only when FlushAchievements
 * runs. Nothing is reported unless GameManager marks the player authenticated. LoadAchievements
 * reads the player's saved achievement state once, filling both the map exposed by Achievements
 * and the unlocked cache, which stops Unlock from reporting a completed achievement again.
 * Platform results arrive through callbacks, so the caches can change after the calling method has
 * returned.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using System.Linq;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Extensions;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    public class GoogleAchievementService : IAchievementService
    {
        private bool loaded;
        /// <summary>
        /// Ids known to be complete, from a successful unlock report or from LoadAchievements; only
        /// the keys are consulted.
        /// </summary>
        private Dictionary<string, bool> unlockedAchievements = new Dictionary<string, bool>();
        /// <summary>
        /// Steps waiting to be sent, summed per achievement id until the next flush.
        /// </summary>
        private Dictionary<string, int> pendingIncrements = new Dictionary<string, int>();
        private Dictionary<string, IAchievement> achievements = new Dictionary<string, IAchievement>();

        static Action<bool> te;

        public Dictionary<string, IAchievement> Achievements
        {
            get { return achievements; }
            private set { achievements = value; }
        }

        public GoogleAchievementService()
        {
        }

        /// <summary>
        /// Returns true as soon as a report is issued, not when it succeeds. Returns false when
        /// unauthenticated or when the id is already cached as unlocked. A failed report leaves the
        /// id uncached, so a later call reports it again.
        /// </summary>
        public bool Unlock(string achievementId)
        {
            if (GameManager.Instance().Authenticated)
            {
                if (!unlockedAchievements.ContainsKey(achievementId))
                {
                    Social.ReportProgress(achievementId, 100.0f, (success) =>
                    {
                        if (success)
                        {
                            unlockedAchievements.AddOrUpdate(achievementId, true);
                            EventManager.Instance.Raise(new AchievementUnlockedEvent(achievementId));
                        }
                    });

                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Adds to any pending steps rather than replacing them: Increment("a", 2) then
        /// Increment("a") leaves 3 pending for "a". Nothing is sent here.
        /// </summary>
        public void Increment(string achievementId, int steps)
        {
            if (pendingIncrements.ContainsKey(achievementId))
            {
                steps += pendingIncrements[achievementId];
            }
            pendingIncrements[achievementId] = steps;
        }
        public void Increment(string achievementId)
        {
            Increment(achievementId, 1);
        }
        public void FlushAchievements()
        {
            if (GameManager.Instance().Authenticated)
            {
                // When not authenticated, pending steps are kept for a later flush. When
                // authenticated, an id's steps are taken off as its call is issued, and a failed
                // report puts them back for a later flush.
                foreach (var achievementId in pendingIncrements.Keys.ToList())
                {
                    // The loop walks a copy of the keys because entries are removed inside it and
                    // failed callbacks may add them back.
                    var platform = (Social.Active as PlayGamesPlatform);
                    var steps = pendingIncrements[achievementId];
                    pendingIncrements.Remove(achievementId);
                    // All of an id's summed steps go out in a single call.
                    platform.IncrementAchievement(achievementId, steps, (success)=>
                    {
                        if (success)
                        {
                            Debug.Log("Increment success");
                        }
                        else
                        {
                            Increment(achievementId, steps);
                        }
                    });
                }
            }
        }
        public void ShowAchievements()
        {
            if (GameManager.Instance().Authenticated)
            {
                Social.ShowAchievementsUI();
            }
        }

        /// <summary>
        /// Starts an asynchronous load only while GameManager's Authenticating flag is set and no
        /// load has finished. The returned list is a snapshot of what is cached now, so results of
        /// a load started by this call may arrive only after it returns.
        /// </summary>
        public List<IAchievement> LoadAchievements()
        {
            if (GameManager.Instance().Authenticating && !loaded)
            {
                Social.LoadAchievements((loadingAchievements) =>
                {
                    if (loadingAchievements.Length > 0)
                    {
                        Debug.Log("Got " + loadingAchievements.Length + " achievement instances");
                        String logMessage = "My achievements:\n";
                        foreach (IAchievement achievement in loadingAchievements)
                        {
                            logMessage +=
                                "\t" + achievement.id + " " +
                                achievement.percentCompleted + " " +
                                achievement.completed + " " +
                                achievement.hidden + " " +
                                achievement.lastReportedDate + "\n";
                            // Completed achievements join the unlocked cache so Unlock will not
                            // report them again.
                            if(achievement.completed)
                            {
                                unlockedAchievements.Add(achievement.id, true);
                            }
                            achievements.Add(achievement.id, achievement);
                        }
                        Debug.Log(logMessage);
                    }
                    else
                    {
                        Debug.Log("No achievements returned");
                    }
                    // Set even when nothing came back, so an empty result is not requested again.
                    loaded = true;
                });
            }
            return achievements.Values.ToList();
        }
    }
}
