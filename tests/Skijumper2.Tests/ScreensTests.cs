/*
 * Drives the menu screens the way a player would: MenuScene starts the scene, PlayerLoop clicks
 * buttons, presses keys and advances frames, and PlayerLoop.Show returns what is visible as text
 * lines such as "[button] Id: Label" or "[row] Table.Key: cells". Each test seeds state through
 * the services of the GameManager singleton that StartMenu returns. It then opens a screen and
 * checks its lines, or the game state that a click leaves behind. Console output is captured
 * around clicks that log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Xunit;

namespace Skijumper2.Tests
{
    // The GameMode, HillRecords and HillSelect screens through the host's MainMenu scene, as a player clicks them.
    public class ScreensTests
    {
        // The menu of a player (Matti) who has done the tutorial.
        private static GameManager StartMenu()
        {
            TestData.NewDataFolder();
            // Written before MenuScene.Start, so the scene starts with the tutorial preference
            // already in place.
            PlayerPrefs.SetInt("Settings_TutorialChecked", 1);
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");
            return GameManager.Instance();
        }

        private static List<string> Open(string menuButton)
        {
            // Run(1) advances one second of frames after the click, so the new screen is in place
            // before Show reads it.
            PlayerLoop.Click(menuButton);
            PlayerLoop.Run(1);
            return PlayerLoop.Show();
        }

        [Fact]
        public void EachScreenOpensFromTheMenuAndGoesBack()
        {
            StartMenu();
            foreach (var (button, shown) in new[] { ("PlayButton", "[button] PracticeButton: Practice"),
                ("HillRecordsButton", "[button] PersonalButton: Personal"), ("SelectHillsButton", "[button] HillPaimio: Paimio K40") })
            {
                Assert.Contains(shown, Open(button));
                // The menu's Play button must be gone, showing that the screen replaced the menu
                // rather than opening over it.
                Assert.DoesNotContain("[button] PlayButton: Play", PlayerLoop.Show());

                // Escape must bring the menu back, or the next iteration could not click its
                // button.
                PlayerLoop.Key(KeyCode.Escape);
                Assert.Contains("[button] PlayButton: Play", PlayerLoop.Show());
            }
        }

        [Fact]
        public void HillRecordsListStoredRecordsByTabAndTheLeaderboardsScores()
        {
            GameManager manager = StartMenu();
            Hill ruka = manager.HillService.GetHill("Ruka"), paimio = manager.HillService.GetHill("Paimio");
            int matti = manager.PlayerService.CurrentPlayer.Id;
            // Called for its side effect of storing the record, and the result is ignored. The
            // expected lines show that one hill record fills both the personal table and the local
            // table.
            manager.HillRecordService.IsHillRecord(ruka.Id, matti, new JumpPoints(ruka) { Distance = 130.5, Speed = 91 });
            manager.HillRecordService.IsPersonalBest(paimio.Id, matti, new JumpPoints(paimio) { Distance = 44, Speed = 70 });
            manager.HillRecordService.SaveWorldRecord(ruka.Id, 148, "Ahonen", new DateTime(2024, 3, 1), 93, Vector3.zero);
            // The table shows a score as metres over 100, so 4650 becomes the "46.50m" expected
            // below.
            Social.ReportScore(4650, paimio.LeaderBoardId, ok => Assert.True(ok));

            var shown = Open("HillRecordsButton");

            // Row keys are positions in the table. Distances print with two decimals and two
            // trailing spaces, and speeds with one decimal. The date is today's in the current
            // culture, because the record was stored during the test.
            Assert.Contains("[row] PersonalRecords.1: Ruka | " + DateTime.Now.ToShortDateString() + " | Matti | 130.50m  | 91.0km/h", shown);
            Assert.Contains("[row] PersonalRecords.2: Paimio | " + DateTime.Now.ToShortDateString() + " | Matti | 44.00m  | 70.0km/h", shown);
            Assert.Contains("[row] LocalRecords.1: Ruka | " + DateTime.Now.ToShortDateString() + " | Matti | 130.50m  | 91.0km/h", shown);
            Assert.Contains("[row] WorldRecords.1: Ruka | " + new DateTime(2024, 3, 1).ToShortDateString() + " | Ahonen | 148.00m  | 93.0km/h", shown);
            Assert.Contains("[row] PlayGamesRecords." + paimio.Id + ": Paimio | " + Social.localUser.userName + " | 46.50m  | "
                + DateTime.Now.ToShortDateString(), shown);

            // A header click sorts by that column, descending first: the personal rows by distance.
            PlayerLoop.Click("PersonalRecords.Distance");
            Assert.Contains("[row] PersonalRecords.1: Ruka | " + DateTime.Now.ToShortDateString() + " | Matti | 130.50m  | 91.0km/h", PlayerLoop.Show());
            // A second click on the same header reverses to ascending, so Ruka at 130.50 m drops
            // below Paimio at 44 m to position 2.
            PlayerLoop.Click("PersonalRecords.Distance");
            Assert.Contains("[row] PersonalRecords.2: Ruka | " + DateTime.Now.ToShortDateString() + " | Matti | 130.50m  | 91.0km/h", PlayerLoop.Show());

            // A leaderboard row opens that hill's leaderboard.
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                PlayerLoop.Click("PlayGamesRecords." + paimio.Id);
            }
            finally
            {
                // Restored in finally so that a failing click does not leave later tests writing
                // into this log.
                Console.SetOut(console);
            }
            Assert.Contains("Leaderboard " + paimio.LeaderBoardId + ":", log.ToString());
        }

        [Fact]
        public void ChosenPracticeHillsSurviveARestart()
        {
            GameManager manager = StartMenu();
            Hill ruka = manager.HillService.GetHill("Ruka");
            manager.HillService.UnlockHill(ruka.Id);
            Open("SelectHillsButton");
            // The expected list shows that the two Paimio clicks cancel out and the Ruka click
            // stays.
            PlayerLoop.Click("HillPaimio");
            PlayerLoop.Click("HillRuka");
            PlayerLoop.Click("HillPaimio");

            // Read through GameManager.Instance() after the restart, so the expected list must
            // come through the restart rather than from the old object.
            MenuScene.Restart();

            Assert.Equal(new[] { ruka.Id }, GameManager.Instance().HillService.PracticeHills);
        }

        [Fact]
        public void GameModeStartsAnEventAndAPracticeGame()
        {
            GameManager manager = StartMenu();
            Hill ruka = manager.HillService.GetHill("Ruka");
            manager.HillService.UnlockHill(ruka.Id);
            manager.HillService.PracticeHills = new List<int> { ruka.Id };

            Assert.Contains("[button] WorldCupButton: World Cup (disabled)", Open("PlayButton"));
            PlayerLoop.Click("NordicCupButton");

            Assert.Equal(GameType.Event, manager.GameType);
            Assert.Equal(GameEvent.NordicCup, manager.PointsService.CurrentEvent.GameEvent);
            Assert.Equal("Paimio", LevelManager.Instance().CurrentGameScene);

            PlayerLoop.LoadScene("MainMenu");
            PlayerLoop.RunFrame();
            Open("PlayButton");
            PlayerLoop.Click("PracticeButton");

            Assert.Equal(GameType.Practice, manager.GameType);
            Assert.Equal("Ruka", LevelManager.Instance().CurrentGameScene);
            // Assert.Same requires the very object GetHill returned, not an equal copy.
            Assert.Same(ruka, manager.HillService.CurrentHill);
        }

        // The Play Games table fetches each leaderboard once when first opened; once every hill's
        // record is stored, a new table (the menu loaded again) sorts on a header click without a fetch.
        [Fact]
        public void PlayGamesRecordsFetchEachBoardOnceAndSortOnceAllAreStored()
        {
            GameManager manager = StartMenu();
            foreach (Hill hill in manager.HillService.GetHills())
            {
                // 4000 + id × 100 gives every board its own score, rising with the id, so hill 9
                // holds the longest distance at 49.00m.
                Social.ReportScore(4000 + hill.Id * 100, hill.LeaderBoardId, ok => Assert.True(ok));
            }
            var table = typeof(Vallatec.Skijumper2.Assets.Scripts.UI.TableHillRecords).Assembly
                .GetType("Vallatec.Skijumper2.Assets.Scripts.UI.TableGpgHillRecords");
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                Open("HillRecordsButton");
                // Restored straight after the first open so the log holds only that open's output;
                // the finally block restores it again harmlessly.
                Console.SetOut(console);
                Assert.Single(log.ToString().Split('\n'), l => l.Trim() == "Loading world record for Paimio");

                PlayerLoop.LoadScene("MainMenu");
                PlayerLoop.RunFrame();
                Open("HillRecordsButton");
                PlayerLoop.Click("PlayGamesRecords.Distance");
                // Sorted descending by distance, the first leaderboard row is the hill with id 9,
                // which has the highest score.
                Assert.StartsWith("[row] PlayGamesRecords.9: ", PlayerLoop.Show().First(l => l.StartsWith("[row] PlayGamesRecords.")));
            }
            finally
            {
                // The fetch state is kept for the whole run; the other tests start without it.
                Console.SetOut(console);
                table.GetField("worldrecordsLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            }
        }
    }
}
