using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;
using Xunit;

namespace Skijumper2.Tests
{
    // Four Hills from the GameMode screen through its hill scenes, the HillResults scene after each
    // scored round and the PointsSummary scene, as a player clicks them. The first warm-up jump is the player's
    // own; the others, for speed and known scores, end as the jumper ends them (its points, then
    // LevelManager.LevelCompleted).
    public class EventTests
    {
        private static readonly string[] Hills = { "Oberstdorf", "GarmischPartenkirchen", "Innsbruck", "Bischofshofen" };

        // Matti, who has done the tutorial and owns the Four Hills hills, on the GameMode screen.
        private static GameManager FourHillsReady(bool warmUp)
        {
            TestData.NewDataFolder();
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");
            var manager = GameManager.Instance();
            manager.SettingsService.TutorialChecked = true;
            manager.SettingsService.WarmUpRound = warmUp;
            foreach (var name in new[] { "Oberstdorf", "Garmisch-Partenkirchen", "Innsbruck", "Bischofshofen" })
            {
                manager.HillService.UnlockHill(manager.HillService.GetHill(name).Id);
            }
            PlayerLoop.Click("PlayButton");
            PlayerLoop.Run(1);
            return manager;
        }

        // 145 m with 18 from each judge: more than a CPU rival's jump can score on these hills.
        private static void Jump()
        {
            PlayerLoop.RunFrame();
            var jump = GameManager.Instance().PointsService.CurrentJump;
            jump.Distance = 145;
            foreach (Judge judge in Enum.GetValues(typeof(Judge)))
            {
                jump.AddStylePoints(judge, 18);
            }
            LevelManager.Instance().LevelCompleted();
            PlayerLoop.Click("ContinueButton");
            PlayerLoop.Run(0.1f);
        }

        // Tap to start, a tap to push off; the jumper flies and lands in about 20 s of game time, then the game
        // stops its clock.
        private static void RealJump()
        {
            PlayerLoop.RunFrame();
            PlayerLoop.Click("TapToStartButton");
            PlayerLoop.Tap();
            for (int frame = 0; frame < 3600 && Time.timeScale > 0; frame++)
            {
                PlayerLoop.RunFrame();
            }
            PlayerLoop.Click("ContinueButton");
            PlayerLoop.Run(0.1f);
        }

        // Plays Four Hills, started, to the summary; atHill sees each hill scene (hill, round) before the jump,
        // atResults each HillResults screen.
        private static void PlayFourHills(bool warmUp, Action<int, int> atHill = null, Action<int, int> atResults = null)
        {
            for (int hill = 0; hill < 4; hill++)
            {
                for (int round = warmUp ? 0 : 1; round <= 2; round++)
                {
                    Assert.Equal(Hills[hill], PlayerLoop.ActiveScene);
                    atHill?.Invoke(hill, round);
                    if (hill + round == 0)
                    {
                        RealJump();
                    }
                    else
                    {
                        Jump();
                    }
                    if (round > 0)
                    {
                        Assert.Equal("HillResults", PlayerLoop.ActiveScene);
                        atResults?.Invoke(hill, round);
                        PlayerLoop.Click("NextHillButton");
                        PlayerLoop.Run(0.1f);
                    }
                }
            }
            Assert.Equal("PointsSummary", PlayerLoop.ActiveScene);
        }

        private static int Rows(string table) => PlayerLoop.Show().Count(l => l.StartsWith("[row] " + table + "."));

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FourHillsRunsFromGameModeThroughEachHillsResultsToTheStandings(bool warmUp)
        {
            FourHillsReady(warmUp);
            PlayerLoop.Click("FourHillsButton");
            string[] totals = { "318.00", "618.00", "936.00", "1236.00" };

            PlayFourHills(warmUp, (hill, round) =>
            {
                // The leader of the standings jumps in the leader's vest.
                var jumper = UnityEngine.Object.FindObjectOfType<SkijumperGameObject>();
                Assert.Equal(hill > 0 ? jumper.westLeaderColor.Value : Color.white, jumper.westColor.color);
            },
            (hill, round) =>
            {
                string screen = MenuScene.Screen;
                Assert.Contains("Hill " + (hill + 1) + " of 4\nK point: " + (hill % 2 == 0 ? 120 : 125) + " m", screen);
                Assert.Contains("Four Hills Tournament", screen);
                // The standings count the hills finished: none during the first hill.
                Assert.Equal(hill == 0 && round == 1 ? 0 : 26, Rows("Standings"));
                if (round == 2)
                {
                    Assert.Contains(": 1 | Matti | " + totals[hill], screen);
                }
            });

            string summary = MenuScene.Screen;
            Assert.Contains("[table] Standings: # |  | Prize | Total points", summary);
            Assert.Contains(": 1 | Matti | 100 | 1236.00", summary);
            Assert.Equal(26, Rows("Standings"));
            // Every jump of the event, rivals' with their names, and each jumper's total.
            Assert.Contains("[row] Points.6 Round1-1: Thomas Morgist | 1st round: ", summary);
            Assert.Equal(4 * 26 * 3 + 4 + 26, Rows("Points"));
            Assert.Contains("[row] Points.Total_0: Matti |  |  |  |  |  |  |  | Total | 1236.00", summary);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void APodiumPlacePaysCoinsToTheHudAndTheEventScoreGoesToTheLeaderboard()
        {
            var manager = FourHillsReady(false);
            PlayerLoop.Click("FourHillsButton");
            PlayFourHills(false);

            // Level 1 x 100 for the winner.
            Assert.Equal(100, manager.PlayerService.CurrentPlayer.Coins);
            Assert.Contains("Matti\n100\n", MenuScene.Screen);
            Assert.Contains("You won the event!", MenuScene.Screen);

            // The event's leaderboard holds the total, times 100.
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                PlayerLoop.Click("EventLeaderboardButton");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Matches("Leaderboard " + GPGSIds.leaderboard_four_hills + ":\n  \\S+ 123600 ", log.ToString());
        }

        [Fact]
        public void ReplayEventStartsTheEventAgainFromEmptyScores()
        {
            var manager = FourHillsReady(false);
            PlayerLoop.Click("FourHillsButton");
            PlayFourHills(false);

            PlayerLoop.Click("ReplayEventButton");

            Assert.Equal("Oberstdorf", PlayerLoop.ActiveScene);
            Assert.Empty(manager.PointsService.CurrentEvent.IndividualResults);
            Assert.Empty(manager.PointsService.JumpPoints);
            Assert.False(manager.PointsService.CurrentEvent.IsLeader);
            PlayFourHills(false, atResults: (hill, round) => Assert.True(hill > 0 || round > 1 || Rows("Standings") == 0));
            Assert.Contains(": 1 | Matti | 100 | 1236.00", MenuScene.Screen);
        }

        [Fact]
        public void AnEventStartedAgainMidRoundBeginsWithTheFirstSelectedPlayer()
        {
            var manager = FourHillsReady(false);
            manager.PlayerService.CreateNewPlayer("Liisa");
            PlayerLoop.Click("FourHillsButton");
            Jump();
            PlayerLoop.Click("NextHillButton");
            PlayerLoop.Run(1);
            Assert.Equal("Liisa", manager.PlayerService.CurrentPlayer.Name);

            LevelManager.Instance().ReplayEvent();
            Assert.Equal("Matti", manager.PlayerService.CurrentPlayer.Name);
        }

        [Fact]
        public void QuitFromHillResultsAndFromTheSummaryReturnsToTheMainMenu()
        {
            FourHillsReady(false);
            PlayerLoop.Click("FourHillsButton");
            Jump();
            PlayerLoop.Click("MainMenuButton");
            Assert.Contains("Quit\nQuit to the main menu?", MenuScene.Screen);
            PlayerLoop.Click("DialogButton2");
            PlayerLoop.Run(1);
            Assert.Contains("[button] PlayButton: Play", MenuScene.Screen);

            foreach (var quit in new Action[] { () => PlayerLoop.Click("QuitEventButton"), () => PlayerLoop.Key(KeyCode.Escape),
                () => PlayerLoop.Click("NextButton") })
            {
                PlayerLoop.Click("PlayButton");
                PlayerLoop.Run(1);
                PlayerLoop.Click("FourHillsButton");
                PlayFourHills(false);
                quit();
                PlayerLoop.Run(1);
                Assert.Equal("MainMenu", PlayerLoop.ActiveScene);
                Assert.Contains("[button] PlayButton: Play", MenuScene.Screen);
            }
        }

        // Each hill's total follows the player's last round there, with one round or three.
        [Fact]
        public void EachHillsTotalFollowsThePlayersLastRoundThere()
        {
            TestData.NewDataFolder();
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");
            var manager = GameManager.Instance();
            Hill paimio = manager.HillService.GetHill("Paimio"), ruka = manager.HillService.GetHill("Ruka");
            manager.HillService.UnlockHill(ruka.Id);
            int matti = manager.PlayerService.CurrentPlayer.Id;
            manager.PointsService.CurrentEvent = manager.EventService.GetEventResults(GameEvent.FourHills);
            foreach (var (hill, round) in new[] { (paimio, Round.Round1), (paimio, Round.Round2), (paimio, Round.Round3), (ruka, Round.Round1) })
            {
                manager.PointsService.AddJumpPoints(matti, new JumpPoints(hill) { Distance = 40, Round = round });
            }

            PlayerLoop.LoadScene("PointsSummary");
            PlayerLoop.RunFrame();

            var rows = PlayerLoop.Show().Where(l => l.StartsWith("[row] Points.")).Select(l => l.Substring(13, l.IndexOf(':') - 13));
            Assert.Equal(new[] { "Paimio", paimio.Id + " Round1" + matti, paimio.Id + " Round2" + matti, paimio.Id + " Round3" + matti,
                "Summary_" + matti + "_" + paimio.Id, "Ruka", ruka.Id + " Round1" + matti, "Summary_" + matti + "_" + ruka.Id, "Total_0" }, rows);
        }

        // The results screen with no current event (the hill screens' own fallback) opens without the
        // event's title, standings or leaderboard.
        [Fact]
        public void HillResultsOpenWithNoCurrentEvent()
        {
            TestData.NewDataFolder();
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");

            PlayerLoop.LoadScene("HillResults");
            PlayerLoop.RunFrame();

            Assert.Empty(PlayerLoop.Errors);
            Assert.DoesNotContain("EventLeaderboardButton", MenuScene.Screen);
        }
    }
}
