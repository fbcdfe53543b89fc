/*
 * Keeps per-player counters in an in-memory dictionary keyed by player id and mirrors them to a
 * repository built over the given database. The counters cover jump counts by kind, telemark
 * landings, falls, passes of the K and HS points, hill records, earned coins and played time. The
 * constructor loads every stored row into the dictionary first and only then subscribes to reward
 * events, so a reward finds stored players in the cache. Each counter method follows one pattern:
 * a cached player is changed in place and written with Update, while an unknown player gets a
 * fresh record with that counter at 1, which SaveStatistics upserts and caches. AddJump is the
 * per-jump entry point; it calls the matching counter methods and sends an analytics event.
 */
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Database.Repositories;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using UnityEngine;
using UnityEngine.Analytics;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    public class PlayerStatisticsService : IPlayerStatisticsService
    {
        private readonly IPlayerStatisticsRepository playerStatisticsRepository;
        /// <summary>
        /// Cache of player statistics keyed by PlayerId; its values are the same instances passed
        /// to the repository and returned to callers.
        /// </summary>
        private readonly Dictionary<int, PlayerStatistics> playerStatistics = new Dictionary<int, PlayerStatistics>();

        public PlayerStatisticsService(IDatabase database)
        {
            playerStatisticsRepository = new PlayerStatisticsRepository(database);

            // Runs before the listener is added, so a reward handled right away sees stored
            // players instead of creating new rows for them.
            LoadPlayerStatistics();

            EventManager.Instance.AddListener<RewardReceivedEvent>(OnRewardReceiveid);
        }

        /// <summary>
        /// Adds the reward's coins to the player's running total: a stored total of 120 plus a
        /// reward of 30 becomes 150. A player's first reward starts the total at the reward's own
        /// value.
        /// </summary>
        private void OnRewardReceiveid(RewardReceivedEvent e)
        {
            Debug.Log("Reward received: " + e.PlayerId + " : " + e.Coins);

            if (playerStatistics.ContainsKey(e.PlayerId))
            {
                var coins = playerStatistics[e.PlayerId].TotalEarnedCoins;
                playerStatistics[e.PlayerId].TotalEarnedCoins = coins + e.Coins;

                playerStatisticsRepository.Update(playerStatistics[e.PlayerId]);
            }
            else
            {
                var stats = new PlayerStatistics(e.PlayerId) { TotalEarnedCoins = e.Coins };

                SaveStatistics(stats);
            }
        }

        private void LoadPlayerStatistics()
        {
            var stats = playerStatisticsRepository.GetAll();
            // Dictionary.Add throws if the repository returns two rows with the same PlayerId.
            foreach (PlayerStatistics stat in stats)
            {
                playerStatistics.Add(stat.PlayerId, stat);
            }
        }

        /// <summary>
        /// With createNew the repository inserts the record; otherwise it upserts it. Either way
        /// the passed instance replaces any cached one for that player, so later increments act on
        /// that object.
        /// </summary>
        private void SaveStatistics(PlayerStatistics stats, bool createNew)
        {
            if (createNew)
            {
                playerStatisticsRepository.Add(stats);
            }
            else
            {
                playerStatisticsRepository.Upsert(stats);
            }

            if (playerStatistics.ContainsKey(stats.PlayerId))
            {
                playerStatistics[stats.PlayerId] = stats;
            }
            else
            {
                playerStatistics.Add(stats.PlayerId, stats);
            }
        }

        private void SaveStatistics(PlayerStatistics stats)
        {
            SaveStatistics(stats, false);
        }

        public void AddPracticeJump(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                // Each practice jump raises both the overall and the practice count;
                // AddWorldCupJump does the same with the cup count.
                playerStatistics[playerId].TotalJumps++;
                playerStatistics[playerId].PracticeJumps++;

                playerStatisticsRepository.Update(playerStatistics[playerId]);
            }
            else
            {
                var stats = new PlayerStatistics(playerId)
                {
                    PracticeJumps = 1,
                    TotalJumps = 1
                };

                SaveStatistics(stats);
            }
        }
        public void AddWorldCupJump(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                playerStatistics[playerId].TotalJumps++;
                playerStatistics[playerId].CupJumps++;

                playerStatisticsRepository.Update(playerStatistics[playerId]);
            }
            else
            {
                var stats = new PlayerStatistics(playerId)
                {
                    CupJumps = 1,
                    TotalJumps = 1
                };

                SaveStatistics(stats);
            }
        }

        public void AddOverHSPoint(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                playerStatistics[playerId].OverHSPoint++;

                playerStatisticsRepository.Update(playerStatistics[playerId]);
            }
            else
            {
                var stats = new PlayerStatistics(playerId)
                {
                    OverHSPoint = 1
                };

                SaveStatistics(stats);
            }
        }
        public void AddOverKPoint(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                playerStatistics[playerId].OverKPoint++;

                playerStatisticsRepository.Update(playerStatistics[playerId]);
            }
            else
            {
                var stats = new PlayerStatistics(playerId)
                {
                    OverKPoint = 1
                };

                SaveStatistics(stats);
            }
        }

        public void AddTelemark(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                playerStatistics[playerId].TelemarkLandings++;

                playerStatisticsRepository.Update(playerStatistics[playerId]);
            }
            else
            {
                var stats = new PlayerStatistics(playerId)
                {
                    TelemarkLandings = 1
                };

                SaveStatistics(stats);
            }
        }

        /// <summary>
        /// Game types other than Practice and Event add to no jump count, but the other flags are
        /// still counted and the analytics event is still sent.
        /// </summary>
        public void AddJump(GameType gameType, int playerId, int hillId, bool telemark, bool fallen, bool overKPoint, bool overHSPoint, double distance)
        {
            if (gameType == GameType.Practice)
            {
                AddPracticeJump(playerId);
            }
            else if (gameType == GameType.Event)
            {
                AddWorldCupJump(playerId);
            }

            // Telemark is checked first, so a jump flagged as both telemark and fallen counts only
            // as a telemark landing.
            if (telemark)
            {
                AddTelemark(playerId);
            }
            else if (fallen)
            {
                AddFallen(playerId);
            }

            // The K-point and HS-point checks are independent, so a jump past both raises both
            // counters.
            if (overKPoint)
            {
                AddOverKPoint(playerId);
            }

            if (overHSPoint)
            {
                AddOverHSPoint(playerId);
            }

            // Sent on every call, whatever the game type or flags, and carries the hill id and
            // distance, which the stored counters do not keep.
            Analytics.CustomEvent(AnalyticsEvents.JumpStatistics, new Dictionary<string, object>
            {
                { "gameType", gameType },
                { "playerId", playerId },
                { "hillId", hillId },
                { "telemark", telemark },
                { "fallen",fallen },
                { "overKPoint", overKPoint },
                { "overHSPoint", overHSPoint },
                { "distance", distance }
            });
        }

        public void AddFallen(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                playerStatistics[playerId].FallenJumps++;

                playerStatisticsRepository.Update(playerStatistics[playerId]);
            }
            else
            {
                var stats = new PlayerStatistics(playerId)
                {
                    FallenJumps = 1
                };

                SaveStatistics(stats);
            }
        }

        public void AddHillRecord(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                playerStatistics[playerId].HillRecordsSet++;

                playerStatisticsRepository.Update(playerStatistics[playerId]);
            }
            else
            {
                var stats = new PlayerStatistics(playerId)
                {
                    HillRecordsSet = 1
                };

                SaveStatistics(stats);
            }
        }

        /// <summary>
        /// Returns the cached instance itself. A caller's changes to it show in the cache at once
        /// but reach the repository only through a later save. An unknown player gets an empty
        /// record that is saved before it is returned, so this read can also write.
        /// </summary>
        public PlayerStatistics GetPlayerStatistics(int playerId)
        {
            if (playerStatistics.ContainsKey(playerId))
            {
                return playerStatistics[playerId];
            }

            var stats = new PlayerStatistics(playerId);
            SaveStatistics(stats);

            return stats;
        }

        /// <summary>
        /// A null argument is ignored; otherwise the record is upserted rather than inserted.
        /// </summary>
        public void SavePlayerStatistics(PlayerStatistics stats)
        {
            if (stats != null)
            {
                SavePlayerStatistics(stats, false);
            }
        }

        public void SavePlayerStatistics(PlayerStatistics stats, bool createNew)
        {
            if (stats != null)
            {
                SaveStatistics(stats, createNew);
            }
        }

        /// <summary>
        /// For an unknown player, GetPlayerStatistics has already saved an empty record, so this
        /// path writes twice: first the empty record, then the one with the added time.
        /// </summary>
        public void UpdatePlayedTime(int playerId, int addedTime)
        {
            PlayerStatistics stats = GetPlayerStatistics(playerId);
            stats.PlayedTime += addedTime;

            playerStatisticsRepository.Upsert(stats);
        }
    }
}
