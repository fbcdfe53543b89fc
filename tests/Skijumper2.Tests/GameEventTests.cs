/*
 * Builds a HillService on a new database, a PointsService and a GameEventService over both, then
 * checks the registered competitions and their hills, event unlocking, World Cup standings, coin
 * rewards by level and place, and EventManager listeners that remove themselves while an event is
 * being raised. The services are instance fields, so xUnit gives every test its own set. The
 * listener test removes both listeners it adds before it ends.
 */
using System.Collections.Generic;
using System.Linq;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.Services;
using Xunit;

namespace Skijumper2.Tests
{
    // Competitions, and the event bus they and the services use.
    public class GameEventTests
    {
        private readonly HillService hills = new HillService(TestData.NewDatabase());
        private readonly PointsService points = new PointsService();
        private readonly GameEventService events;

        /// <summary>
        /// The event service is built here rather than in its field initializer because a C# field
        /// initializer cannot read the other instance fields, hills and points.
        /// </summary>
        public GameEventTests()
        {
            events = new GameEventService(hills, points);
        }

        [Fact]
        public void EveryEventButNoneIsRegisteredWithTheHillServicesOwnHills()
        {
            IGameEventResults fourHills = events.GetEvent(GameEvent.FourHills);

            Assert.Equal(new[] { "Oberstdorf", "Garmisch-Partenkirchen", "Innsbruck", "Bischofshofen" }, fourHills.Hills.Select(h => h.Name));
            Assert.Same(hills.GetHill("Innsbruck"), fourHills.Hills[2]);
            Assert.Equal(GPGSIds.leaderboard_four_hills, fourHills.LeaderBoardId);
            Assert.Equal(new[] { "PyeongChang K98", "PyeongChang K125" }, events.GetEvent(GameEvent.PyoengChang).Hills.Select(h => h.Name));
            Assert.Equal(5, events.GetEvents().Count);
            // Every event has at least one hill, no null hill, and exactly two rounds.
            Assert.All(events.GetEvents(), e => Assert.True(e.Hills.Count > 0 && e.Hills.All(h => h != null) && e.Rounds == 2));
            // None is not a registered event, so the lookup throws rather than returning null.
            Assert.Throws<KeyNotFoundException>(() => events.GetEventResults(GameEvent.None));

            // A new database starts with no events unlocked. Unlocking Ruka alone unlocks
            // NordicCup but not WorldCup, even though Ruka is also WorldCup's first hill.
            Assert.Empty(events.UnlockedEvents());
            hills.UnlockHill(hills.GetHill("Ruka").Id);
            Assert.Equal(new[] { GameEvent.NordicCup }, events.UnlockedEvents().Select(e => e.GameEvent));
        }

        [Fact]
        public void WorldCupStandingsCountCupPointsByPlace()
        {
            IGameEventResults worldCup = events.GetEventResults(GameEvent.WorldCup);
            Hill ruka = worldCup.Hills[0], oberstdorf = worldCup.Hills[1];
            // Style marks are the same for every jump, so distance alone decides each hill: player
            // 1 wins Ruka and is second at Oberstdorf, where 101 m against 100 m in the first
            // round puts player 2 ahead. A win and a second place therefore add up to 180 cup
            // points for each player.
            Jump(1, ruka, 140, 140);
            Jump(2, ruka, 100, 100);
            worldCup.CalculateIndividualHillResults(ruka.Id);
            Jump(1, oberstdorf, 100, 100);
            Jump(2, oberstdorf, 101, 100);
            worldCup.CalculateIndividualHillResults(oberstdorf.Id);

            Assert.Equal(180, worldCup.IndividualResults[1]);
            Assert.Equal(180, worldCup.IndividualResults[2]);
        }

        [Fact]
        public void RewardsDependOnLevelAndPlace()
        {
            IGameEventResults results = events.GetEventResults(GameEvent.NordicCup);

            // At level 3 a NordicCup win pays 300 coins (100 per level) and second place pays half
            // of that, 150; fourth place pays nothing.
            Assert.Equal(300, results.EventReward(3, 1));
            Assert.Equal(150, results.EventReward(3, 2));
            Assert.Equal(0, results.EventReward(3, 4));
            // A single competition pays less than the event: 60 coins for a win at level 2, and
            // nothing for fourth.
            Assert.Equal(60, results.SingleCompetitionReward(2, 1));
            Assert.Equal(0, results.SingleCompetitionReward(2, 4));
        }

        [Fact]
        public void AListenerMayRemoveItselfWhileItsEventIsRaised()
        {
            var calls = new List<string>();
            // The second listener is added twice, yet it runs only once per raise. Trace: the
            // first raise calls first and then second, the second raise calls only second because
            // first has removed itself, and after a single RemoveListener the third raise calls
            // nothing.
            EventManager.EventDelegate<LevelCompletedEvent> first = null, second = e => calls.Add("second");
            first = e =>
            {
                calls.Add("first");
                // The removal happens while Raise is still dispatching this event, and second must
                // still run in that same raise.
                EventManager.Instance.RemoveListener(first);
            };
            EventManager.Instance.AddListener(first);
            EventManager.Instance.AddListener(second);
            EventManager.Instance.AddListener(second);

            EventManager.Instance.Raise(new LevelCompletedEvent());
            EventManager.Instance.Raise(new LevelCompletedEvent());
            EventManager.Instance.RemoveListener(second);
            EventManager.Instance.Raise(new LevelCompletedEvent());

            Assert.Equal(new[] { "first", "second", "second" }, calls);
        }

        /// <summary>
        /// Records two jumps for the player on the hill, one per distance given, each with marks
        /// 15, 18, 18, 18 and 19 from the five judges.
        /// </summary>
        private void Jump(int playerId, Hill hill, double round1, double round2)
        {
            foreach (double distance in new[] { round1, round2 })
            {
                var jump = new JumpPoints(hill) { Distance = distance };
                double[] marks = { 15, 18, 18, 18, 19 };
                for (int judge = 0; judge < 5; judge++)
                {
                    jump.AddStylePoints((Judge)judge, marks[judge]);
                }
                points.AddJumpPoints(playerId, jump);
            }
        }
    }
}
