/*
 * Checks the data services directly against a database file that TestData copies from the packaged
 * one. The field initializer runs once per test, because xUnit builds a new instance for each
 * test, so no test sees another's rows. Most tests write through one service and then read back
 * through a new service over TestData.OpenDatabase(), so the checks cover what reached the file.
 * Stored rows carry a Checksum that must equal the entity's GetHashCode.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Security;
using Vallatec.Skijumper2.Assets.Scripts.Services;
using Xunit;

namespace Skijumper2.Tests
{
    // The data services on a database copied from the packaged one.
    public class ServicesTests
    {
        private readonly IDatabase database = TestData.NewDatabase();

        [Fact]
        public void PackagedDatabaseShipsTheHillsWithPaimioUnlockedAndValidChecksums()
        {
            var hills = new HillService(database);

            // Assert.Equal on sequences also fixes the order in which GetHills returns the
            // packaged hills.
            Assert.Equal(new[] { "Paimio", "Ruka", "Oberstdorf", "Garmisch-Partenkirchen", "Innsbruck", "Bischofshofen", "Planica", "PyeongChang K98", "PyeongChang K125" },
                hills.GetHills().Select(h => h.Name));
            Assert.Equal(new[] { "Paimio" }, hills.GetUnlockedHills().Select(h => h.Name));
            // This is the rule the tamper test breaks by writing rows directly with SQL.
            Assert.All(hills.GetHills(), h => Assert.Equal(h.Checksum, h.GetHashCode()));
            Assert.Equal(GPGSIds.leaderboard_planica, hills.GetHill("Planica").LeaderBoardId);
        }

        [Fact]
        public void AFailedLoadOfThePackagedDatabaseLeavesNoFileThatWouldNeverBeReplaced()
        {
            // No packaged file has this name. The test expects the failed copy to leave nothing
            // behind, since a leftover file would stand as the database on later starts.
            new LocalSkijumperDatabase("Missing.sqlite", new PlainCryptoService(), string.Empty, string.Empty);

            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Missing.sqlite")));
        }

        [Fact]
        public void ADeletedHillIsNoLongerListedNorCountedAsUnlocked()
        {
            var hills = new HillService(database);
            hills.DeleteHill(hills.GetHill("Paimio"));

            Assert.Null(hills.GetHill("Paimio"));
            Assert.Equal(8, hills.GetHills().Count);
            // Paimio was the only unlocked hill, so deleting it leaves 8 of the 9 hills listed and
            // none unlocked.
            Assert.Equal(0, hills.UnlockedHillsCount);
        }

        [Fact]
        public void CreatesPlayersAndRefusesAnEmptyOrTakenName()
        {
            var players = new PlayersService(database, true);
            Player anna = players.CreateNewPlayer("Anna");
            Player ben = players.CreateNewPlayer("Ben");

            Assert.True(anna.Id > 0 && ben.Id > anna.Id);
            // The newest player becomes the current one.
            Assert.Same(ben, players.CurrentPlayer);
            Assert.Equal(1, anna.ExperienceLevel);
            Assert.Throws<ArgumentException>(() => players.CreateNewPlayer(""));
            // Assert.Throws<Exception> passes only for exactly Exception, not a derived type, so a
            // taken name must throw that base type.
            Assert.Throws<Exception>(() => players.CreateNewPlayer("Anna"));

            var reloaded = new PlayersService(TestData.OpenDatabase(), true);
            Assert.Equal(new[] { "Anna", "Ben" }, reloaded.GetPlayers().Select(p => p.Name).OrderBy(n => n));
            Assert.Equal("Ben", reloaded.CurrentPlayer.Name);
        }

        [Fact]
        public void RefusesToSpendWithTooFewCoinsOrATamperedRow()
        {
            var players = new PlayersService(database, true);
            Player anna = players.CreateNewPlayer("Anna");
            players.AddCoins(100);
            // Spending one coin more than the 100 held is refused.
            Assert.False(players.ConsumeCoins(101));

            // Coins and an unlock written into the file behind the game's back.
            database.GetConnection().Execute("UPDATE Player SET Coins = 5000 WHERE Id = ?", anna.Id);
            database.GetConnection().Execute("UPDATE Hill SET Unlocked = 1 WHERE Name = ?", "Planica");
            var cheated = new PlayersService(TestData.OpenDatabase(), true);
            // The tampered balance is still read as 5000, but spending from it is refused and
            // leaves it unchanged.
            Assert.Equal(5000, cheated.CurrentPlayer.Coins);
            Assert.False(cheated.ConsumeCoins(2000));
            Assert.Equal(5000, cheated.CurrentPlayer.Coins);
            Assert.DoesNotContain("Planica", new HillService(TestData.OpenDatabase()).GetUnlockedHills().Select(h => h.Name));
            Assert.Contains(PlayerLoop.Errors, e => e.Contains("Invalid checksum"));
        }

        [Fact]
        public void ExperiencePointsRaiseTheLevelOneAtATimeAndCarryTheRest()
        {
            var players = new PlayersService(database, true);
            Player anna = players.CreateNewPlayer("Anna");
            int reached = 0;
            // Keeps the level from the last ExperienceLevelAchievedEvent, so it stays 0 if none is
            // raised.
            EventManager.EventDelegate<ExperienceLevelAchievedEvent> listener = e => reached = e.Level;
            EventManager.Instance.AddListener(listener);
            // 30 points stay under the 50 that level 2 needs.
            players.AddExperiencePoints(30);
            Assert.Equal(1, anna.ExperienceLevel);
            players.AddExperiencePoints(30);
            EventManager.Instance.RemoveListener(listener);

            // Level 2 needs GetTotalExp(2) = 50: 60 points give level 2 with 10 left over.
            Assert.Equal(2, reached);
            Assert.Equal(2, anna.ExperienceLevel);
            Assert.Equal(10, anna.ExperiencePoints);
            // 10 + 500 = 510 points give level 3 with 410 left, so that step cost 100.
            players.AddExperiencePoints(500);
            Assert.Equal(3, anna.ExperienceLevel);
            Assert.Equal(410, anna.ExperiencePoints);

            Player stored = (Player)new PlayersService(TestData.OpenDatabase(), true).CurrentPlayer;
            Assert.Equal(3, stored.ExperienceLevel);
            Assert.Equal(stored.Checksum, stored.GetHashCode());
        }

        [Fact]
        public void CountsJumpStatisticsPerPlayer()
        {
            var statistics = new PlayerStatisticsService(database);
            statistics.AddJump(GameType.Event, 1, 2, true, true, true, false, 125.5);
            statistics.AddJump(GameType.Practice, 1, 2, false, true, true, true, 140);
            // Replay jumps are not counted: there are three calls, yet TotalJumps is 2.
            statistics.AddJump(GameType.Replay, 1, 2, false, false, false, false, 90);
            statistics.UpdatePlayedTime(1, 75);

            PlayerStatistics stored = new PlayerStatisticsService(TestData.OpenDatabase()).GetPlayerStatistics(1);
            Assert.Equal(2, stored.TotalJumps);
            Assert.Equal(1, stored.CupJumps);
            Assert.Equal(1, stored.PracticeJumps);
            Assert.Equal(1, stored.TelemarkLandings);
            Assert.Equal(1, stored.FallenJumps);
            Assert.Equal(2, stored.OverKPoint);
            Assert.Equal(1, stored.OverHSPoint);
            Assert.Equal(75, stored.PlayedTime);
            // A player with no jumps reads back as zero statistics.
            Assert.Equal(0, new PlayerStatisticsService(TestData.OpenDatabase()).GetPlayerStatistics(2).TotalJumps);
        }

        [Fact]
        public void KeepsPersonalBestsAndTheHillRecord()
        {
            var players = new PlayersService(database, true);
            Player anna = players.CreateNewPlayer("Anna");
            Player ben = players.CreateNewPlayer("Ben");
            var records = new HillRecordService(database, players);
            Hill ruka = new HillService(database).GetHill("Ruka");

            Assert.True(records.IsHillRecord(ruka.Id, anna.Id, Jump(ruka, 120)));
            // 115 m does not beat the 120 m hill record, yet the next line shows it is this
            // player's first personal best.
            Assert.False(records.IsHillRecord(ruka.Id, ben.Id, Jump(ruka, 115)));
            Assert.True(records.IsPersonalBest(ruka.Id, ben.Id, Jump(ruka, 115)));
            // An equal distance is not a new personal best.
            Assert.False(records.IsPersonalBest(ruka.Id, ben.Id, Jump(ruka, 115)));
            Assert.True(records.IsHillRecord(ruka.Id, ben.Id, Jump(ruka, 131.5)));

            var reloaded = new HillRecordService(TestData.OpenDatabase(), players);
            Assert.Equal(131.5, reloaded.GetHillRecord(ruka.Id));
            Assert.Equal(ben.Id, reloaded.GetHillRecords().Single().PlayerId);
            Assert.Equal(120, reloaded.GetPersonalBest(ruka.Id, anna.Id));
            PersonalHillRecord best = reloaded.GetPersonalRecord(ruka.Id, ben.Id);
            Assert.Equal(131.5, best.Distance);
            // x comes from the landing point (3, 4, 0) that Jump sets.
            Assert.Equal(3f, best.x);
            Assert.NotEqual(default(DateTime), best.Created);
        }

        [Fact]
        public void ARecordSetAfterTheRecordsAreClearedIsStoredOnce()
        {
            var players = new PlayersService(database, true);
            Player anna = players.CreateNewPlayer("Anna");
            var records = new HillRecordService(database, players);
            Hill ruka = new HillService(database).GetHill("Ruka");
            records.IsHillRecord(ruka.Id, anna.Id, Jump(ruka, 120));
            records.ClearRecords();
            records.ClearPersonalRecords(anna.Id);
            records.IsHillRecord(ruka.Id, anna.Id, Jump(ruka, 110));

            var reloaded = new HillRecordService(TestData.OpenDatabase(), players);
            // Single() requires that the 110 m record set after clearing is one row, not one added
            // beside a leftover.
            Assert.Equal(110, reloaded.GetHillRecords().Single().Distance);
            Assert.Equal(110, reloaded.GetPersonalRecord(ruka.Id, anna.Id).Distance);
        }

        [Fact]
        public void GeneratesCpuJumpsWithinTheHillAndGivesOpponentsIdsNoPlayerHas()
        {
            var players = new PlayersService(database, true);
            Player anna = players.CreateNewPlayer("Anna");
            players.CreateNewPlayer("Ben");
            players.UnselectPlayer(anna);
            players.GenerateCpuPlayers(25);
            Hill planica = new HillService(database).GetHill("Planica");
            var points = new PointsService();

            Assert.Equal(25, players.CPUPlayers.Count);
            // Every CPU id resolves to its own CPU object and the human player's id still resolves
            // to that player, so the generated ids do not clash with player ids.
            Assert.All(players.CPUPlayers, cpu => Assert.Same(cpu, players.GetPlayer(cpu.Id)));
            Assert.Same(anna, players.GetPlayer(anna.Id));
            foreach (IPlayer cpu in players.CPUPlayers)
            {
                JumpPoints jump = points.GeneratePointsForPlayer(cpu, planica);
                Assert.InRange(jump.Distance, 2.4, 237.6);
                Assert.Single(jump.StylePoints.Values.Distinct());
                // The total is the distance points plus three times one judge's style points,
                // compared to 6 decimal places.
                Assert.Equal(jump.DistancePoints + 3 * jump.StylePoints[Judge.A], jump.TotalPoints, 6);
                points.AddJumpPoints(cpu.Id, jump);
            }
            Assert.Equal(25, points.GetHillResults(planica.Id).Count);
        }

        [Fact]
        public void UnzipMakesTheFolderOfADirectoryEntryAndReplacesALongerFile()
        {
            string folder = Path.Combine(Application.persistentDataPath, "Unzipped");
            Directory.CreateDirectory(folder);
            // The old text is longer than the new, so a file written over without truncation would
            // read "newonger old text" and fail the check below.
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a longer old text");
            var archive = new MemoryStream();
            // With IsStreamOwner false, disposing the writer finishes the archive but leaves the
            // MemoryStream open for rewinding and reading.
            using (var zip = new ZipOutputStream(archive) { IsStreamOwner = false })
            {
                // The trailing slash marks a directory entry with no data.
                zip.PutNextEntry(new ZipEntry("sub/"));
                zip.PutNextEntry(new ZipEntry("a.txt"));
                zip.Write(Encoding.UTF8.GetBytes("new"), 0, 3);
            }
            archive.Position = 0;
            new ZipService().Unzip(archive, folder);

            Assert.True(Directory.Exists(Path.Combine(folder, "sub")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "a.txt")));
        }

        private static JumpPoints Jump(Hill hill, double distance)
        {
            return new JumpPoints(hill) { Distance = distance, Speed = 90, LandingPoint = new Vector3(3, 4, 0) };
        }
    }
}
