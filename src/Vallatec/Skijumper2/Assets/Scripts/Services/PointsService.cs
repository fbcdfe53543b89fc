/*
 * Keeps a running score table for a competition. Each JumpPoints is stored under its (player,
 * hill) pair, and its TotalPoints is added both to that pair's hill total and to the player's
 * overall total. GetHillResults ranks one hill's totals from highest to lowest, and
 * GetPreviousPoints returns a player's latest jump on a hill. GeneratePointsForPlayer builds a
 * simulated jump from a weighted random fraction drawn from a distribution filled once in the
 * constructor. Clear resets all tables plus the current event and jump between competitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game.Probability;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    public class PointsService : IPointsService, IDisposable
    {
        /// <summary>
        /// Keys are (playerId, hillId) pairs. Each list holds jumps in the order they were added,
        /// so its last entry is the latest jump.
        /// </summary>
        public Dictionary<KeyValuePair<int, int>, List<JumpPoints>> JumpPoints { get; private set; }
        public Dictionary<KeyValuePair<int, int>, double> HillTotalPoints { get; private set; }
        public Dictionary<int, double> TotalPoints { get; private set; }

        public IGameEventResults CurrentEvent { get; set; }

        private readonly IWeightedRandomizer<double> randomizer;

        public PointsService()
        {
            JumpPoints = new Dictionary<KeyValuePair<int, int>, List<JumpPoints>>();
            HillTotalPoints = new Dictionary<KeyValuePair<int, int>, double>();
            TotalPoints = new Dictionary<int, double>();
            randomizer = new DynamicWeightedRandomizer<double>();
            GenerateDistribution(randomizer);
        }

        /// <summary>
        /// Storing the jump and updating both totals happen together here, so the three tables stay
        /// consistent as long as jumps are added only through this method.
        /// </summary>
        public void AddJumpPoints(int playerId, JumpPoints jp)
        {
            var key = new KeyValuePair<int, int>(playerId, jp.Hill.Id);

            if (JumpPoints.ContainsKey(key) && JumpPoints[key].Count() != 0)
            {
                JumpPoints[key].Add(jp);
            }
            else
            {
                var jumps = new List<JumpPoints> { jp };
                JumpPoints.Add(key, jumps);
            }

            AddTotalPoints(playerId, jp);
        }

        public void Clear()
        {
            JumpPoints.Clear();
            HillTotalPoints.Clear();
            TotalPoints.Clear();
            CurrentEvent = null;
            CurrentJump = null;
        }

        public List<KeyValuePair<KeyValuePair<int, int>, double>> GetHillResults(int hillId)
        {
            var sortedPoints = HillTotalPoints.ToList();
            // Sorts the whole table in descending order of total before filtering to the hill. The
            // returned pairs keep their (player, hill) key, so callers read the player id from
            // Key.Key.
            sortedPoints.Sort(delegate (KeyValuePair<KeyValuePair<int, int>, double> pair1, KeyValuePair<KeyValuePair<int, int>, double> pair2)
            {
                return pair2.Value.CompareTo(pair1.Value);
            });

            sortedPoints = sortedPoints.Where(c => c.Key.Value == hillId).ToList();

            return sortedPoints;
        }

        public JumpPoints CurrentJump { get; set; }

        public JumpPoints GetPreviousPoints(int playerId, int hillId)
        {
            var key = new KeyValuePair<int, int>(playerId, hillId);

            if (JumpPoints.ContainsKey(key) && JumpPoints[key].Count != 0)
            {
                return JumpPoints[key].Last();
            }

            return null;
        }

        public JumpPoints GeneratePointsForPlayer(IPlayer p, Hill hill)
        {
            var jp = new JumpPoints(hill);
            double rnd;

            // The distribution holds the values 1 to 99, so rnd is a fraction from 0.01 to 0.99
            // that sets both the distance and the style marks.
            rnd = randomizer.NextWithReplacement() / 100d;

            // For example, a draw of 65 on a hill with an HS point of 140 gives 0.65 * 140 = 91.
            jp.Distance = rnd * hill.HSPoint;

            foreach (Judge enumVal in Enum.GetValues(typeof(Judge)))
            {
                // Rounds rnd * 20 to the nearest half point: rnd 0.65 gives 26 / 2 = 13.0, and rnd
                // 0.73 gives round(29.2) / 2 = 14.5. rnd is drawn once per jump, so every judge
                // gets the same mark.
                double val = Math.Round(2 * rnd * 20, MidpointRounding.AwayFromZero) / 2;
                jp.AddStylePoints(enumVal, val);
            }

            return jp;
        }

        /// <summary>
        /// Weights each value from 1 to 99 by the value times a band factor: 1 up to 10, 2 for 11
        /// to 30, 5 for 31 to 40, 15 for 41 to 50, 20 for 51 to 60, 25 for 61 to 70, then 20, 15
        /// and 5 again. Draws therefore cluster in the 60s; 65 weighs 1625, against 5 for the value
        /// 5. Zero is never added.
        /// </summary>
        private void GenerateDistribution(IWeightedRandomizer<double> randomizer)
        {
            for (var i = 0; i < 100; i++)
            {
                if (i < 11 && i > 0)
                {
                    randomizer.Add(i, i);
                }
                else if (i >= 11 && i < 21)
                {
                    randomizer.Add(i, i * 2);
                }
                else if (i >= 21 && i < 31)
                {
                    randomizer.Add(i, i * 2);
                }
                else if (i >= 31 && i < 41)
                {
                    randomizer.Add(i, i * 5);
                }
                else if (i >= 41 && i < 51)
                {
                    randomizer.Add(i, i * 15);
                }
                else if (i >= 51 && i < 61)
                {
                    randomizer.Add(i, i * 20);
                }
                else if (i >= 61 && i < 71)
                {
                    randomizer.Add(i, i * 25);
                }
                else if (i >= 71 && i < 81)
                {
                    randomizer.Add(i, i * 20);
                }
                else if (i >= 81 && i < 91)
                {
                    randomizer.Add(i, i * 15);
                }
                else if (i >= 91)
                {
                    randomizer.Add(i, i * 5);
                }
            }
        }

        private void AddTotalPoints(int playerId, JumpPoints jumpPoints)
        {
            var key = new KeyValuePair<int, int>(playerId, jumpPoints.Hill.Id);

            if (HillTotalPoints.ContainsKey(key))
            {
                HillTotalPoints[key] += jumpPoints.TotalPoints;
            }
            else
            {
                HillTotalPoints.Add(key, jumpPoints.TotalPoints);
            }

            if (TotalPoints.ContainsKey(playerId))
            {
                TotalPoints[playerId] += jumpPoints.TotalPoints;
            }
            else
            {
                TotalPoints.Add(playerId, jumpPoints.TotalPoints);
            }
        }

        /// <summary>
        /// Empties only the per-hill jump lists; unlike Clear, it leaves the totals, the current
        /// event and the current jump in place.
        /// </summary>
        public void Dispose()
        {
            JumpPoints.Clear();
        }
    }
}
