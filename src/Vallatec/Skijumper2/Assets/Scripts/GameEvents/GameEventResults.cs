using System;
using System.Collections.Generic;
using System.Linq;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;

namespace Vallatec.Skijumper2.Assets.Scripts.GameEvents
{
    /// <summary>
    /// One competition: its hills in order, two rounds on each, and the standings keyed by player
    /// Id. With a cup points table, a hill's finishing positions give cup points; without one,
    /// the hill totals add up. The event is open (Unlocked) when all its hills are unlocked.
    /// </summary>
    public class GameEventResults : IGameEventResults
    {
        /// <summary>
        /// Cup points for places 1 to 30, as in the World Cup.
        /// </summary>
        public static readonly int[] CupPoints = { 100, 80, 60, 50, 45, 40, 36, 32, 29, 26, 24, 22, 20, 18, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };

        private readonly IPointsService pointsService;

        public GameEventResults(GameEvent gameEvent, string name, string leaderBoardId, List<Hill> hills, int[] individualPoints, IPointsService pointsService)
        {
            GameEvent = gameEvent;
            Name = name;
            LeaderBoardId = leaderBoardId;
            Hills = hills;
            IndividualPoints = individualPoints;
            TeamAndMixedPoints = new int[0];
            IndividualResults = new Dictionary<int, double>();
            Rounds = 2;
            StartDate = DateTime.MinValue;
            EndDate = DateTime.MaxValue;
            this.pointsService = pointsService;
        }

        public string LeaderBoardId { get; private set; }
        public string Name { get; private set; }
        public GameEvent GameEvent { get; private set; }
        public int[] IndividualPoints { get; private set; }
        public Dictionary<int, double> IndividualResults { get; private set; }
        public int[] TeamAndMixedPoints { get; private set; }
        public List<Hill> Hills { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public int Rounds { get; private set; }
        public bool IsLeader { get; set; }

        public string[] ScenesToUnlock
        {
            get { return Hills.Select(h => h.SceneName).ToArray(); }
        }

        public bool Unlocked
        {
            get { return Hills.All(h => h.Unlocked); }
        }

        public bool UnlockedBetweenDates
        {
            get { return StartDate <= DateTime.Now && DateTime.Now <= EndDate; }
        }

        /// <summary>
        /// Adds the hill's results (best first) to the standings.
        /// </summary>
        public void CalculateIndividualHillResults(int hillId)
        {
            int position = 0;
            foreach (var result in pointsService.GetHillResults(hillId))
            {
                position++;
                double points = IndividualPoints.Length == 0 ? result.Value
                    : position <= IndividualPoints.Length ? IndividualPoints[position - 1] : 0;
                double standing;
                IndividualResults.TryGetValue(result.Key.Key, out standing);
                IndividualResults[result.Key.Key] = standing + points;
            }
        }

        public void Clear()
        {
            IndividualResults.Clear();
            IsLeader = false;
        }

        /// <summary>
        /// Coins for one hill: places 1 to 3 get 3, 2 and 1 times the level times the low multiplier.
        /// </summary>
        public int SingleCompetitionReward(int playerLevel, int position)
        {
            return position >= 1 && position <= 3 ? playerLevel * GameConstants.RewardMinMultiplyer * (4 - position) : 0;
        }

        /// <summary>
        /// Coins for the event: the level times the high multiplier, divided by the place, for the
        /// podium (the places TableEventResults pays); nothing for the other places.
        /// </summary>
        public int EventReward(int playerLevel, int position)
        {
            return position >= 1 && position <= 3 ? playerLevel * GameConstants.RewardMaxMultiplyer / position : 0;
        }
    }
}
