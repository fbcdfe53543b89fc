/*
 * Counts one player's jumps and results, tied to the player by PlayerId: total, practice and cup
 * jumps, telemark landings, falls, jumps past K and HS, hill records set, seconds played and coins
 * earned. ToString puts them all on one line.
 */
using System;
using Vallatec.Skijumper2.Assets.Scripts.Database;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    [Serializable]
    public class PlayerStatistics : DBEntity
    {
        /// <summary>
        /// Leaves PlayerId and every counter at 0.
        /// </summary>
        public PlayerStatistics()
        {
        }

        /// <summary>
        /// Starts a zeroed record for the given player.
        /// </summary>
        public PlayerStatistics(int playerId)
        {
            PlayerId = playerId;
        }

        public int PlayerId { get; set; }
        public int TotalJumps { get; set; }
        public int PracticeJumps { get; set; }
        public int CupJumps { get; set; }
        public int TelemarkLandings { get; set; }
        public int FallenJumps { get; set; }
        public int OverKPoint { get; set; }
        public int OverHSPoint { get; set; }
        public int HillRecordsSet { get; set; }
        /// <summary>
        /// Seconds.
        /// </summary>
        public int PlayedTime { get; set; }
        public int TotalEarnedCoins { get; set; }

        public override string ToString()
        {
            // PlayedTime is printed with an "s" suffix because it counts seconds.
            return "Statistics of player " + PlayerId + ": jumps " + TotalJumps + " (practice " + PracticeJumps + ", cup " + CupJumps
                + "), telemark " + TelemarkLandings + ", fallen " + FallenJumps + ", over K " + OverKPoint + ", over HS " + OverHSPoint
                + ", hill records " + HillRecordsSet + ", played " + PlayedTime + " s, coins earned " + TotalEarnedCoins;
        }
    }
}
