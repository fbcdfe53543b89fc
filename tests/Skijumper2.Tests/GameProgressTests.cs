/*
 * GameProgress gathers the current player, statistics, hill records, unlocked hills and settings
 * from GameManager's services. It converts to bytes and back, merges in another progress, and
 * stores the merged result back into those services. The constructor seeds a new data folder with
 * one player who has 250 coins, one event jump, 600 seconds of play, a 44 m record on Paimio and
 * two changed settings. Each test edits a copy made through ToBytes and FromBytes and checks the
 * outcome against that seed.
 */
using System.Linq;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Xunit;

namespace Skijumper2.Tests
{
    // The saved progress: bytes for the cloud, merged into the local one and stored.
    public class GameProgressTests
    {
        private readonly GameManager manager;
        private readonly Player anna;

        /// <summary>
        /// IsPersonalBest is called for its effect of storing the 44 m jump as the player's Paimio
        /// record, which later shows up as the single entry in HillRecords.
        /// </summary>
        public GameProgressTests()
        {
            TestData.NewDataFolder();
            manager = GameManager.Instance();
            anna = manager.PlayerService.CreateNewPlayer("Anna");
            manager.PlayerService.AddCoins(250);
            manager.PlayerStatisticsService.AddJump(GameType.Event, anna.Id, 1, true, false, true, false, 44);
            manager.PlayerStatisticsService.UpdatePlayedTime(anna.Id, 600);
            Hill paimio = manager.HillService.GetHill("Paimio");
            manager.HillRecordService.IsPersonalBest(paimio.Id, anna.Id, new JumpPoints(paimio) { Distance = 44 });
            manager.SettingsService.ShowWorldRecord = true;
            manager.SettingsService.Boot = Color.red;
        }

        [Fact]
        public void ProgressGoesToBytesAndBack()
        {
            var progress = new GameProgress();
            progress.Load();
            GameProgress copy = GameProgress.FromBytes(progress.ToBytes());

            Assert.Equal("Anna", copy.Player.Name);
            Assert.Equal(250, copy.Player.Coins);
            // After the round trip the stored checksum must still equal the copied player's hash
            // code.
            Assert.Equal(copy.Player.Checksum, copy.Player.GetHashCode());
            Assert.Equal(1, copy.Statistics.CupJumps);
            // The 600 seconds given to UpdatePlayedTime come back as a TotalPlayingTime of 600
            // seconds.
            Assert.Equal(600, copy.TotalPlayingTime.TotalSeconds);
            Assert.Equal(44, copy.HillRecords.Single().Distance);
            Assert.Equal(new[] { "Paimio" }, copy.UnlockedHills);
            Assert.True(copy.Settings.ShowWorldRecord);
            Assert.Equal(Color.red, copy.Settings.Boot.StrToColor());
            // Three arbitrary bytes give null rather than an exception.
            Assert.Null(GameProgress.FromBytes(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void AProgressPlayedLongerReplacesTheLocalOneAndIsStored()
        {
            // This copy has 3600 seconds of play against the local 600, so after the merge its
            // coins, record, hills and settings replace the local ones.
            GameProgress other = Copy();
            other.Player.Coins = 900;
            other.Statistics.PlayedTime = 3600;
            other.HillRecords[0].Distance = 45;
            other.UnlockedHills = new[] { "Paimio", "Innsbruck" };
            other.Settings.WarmUpRound = true;

            var local = new GameProgress();
            local.Load();
            local.MergeWith(other);
            local.Save();

            // Spending 800 coins succeeds only because 900 came over from the other progress; with
            // the local 250 it would fail.
            Assert.True(manager.PlayerService.ConsumeCoins(800));
            // After Save the current player is also the only selected player.
            Assert.Same(manager.PlayerService.CurrentPlayer, manager.PlayerService.SelectedPlayers.Single());
            Assert.Equal(3600, manager.PlayerStatisticsService.GetPlayerStatistics(anna.Id).PlayedTime);
            Assert.Equal(45, manager.HillRecordService.GetPersonalBest(manager.HillService.GetHill("Paimio").Id, anna.Id));
            Assert.Contains("Innsbruck", manager.HillService.GetUnlockedHills().Select(h => h.Name));
            Assert.True(manager.SettingsService.WarmUpRound);
        }

        [Fact]
        public void AShorterProgressOnlyBringsAHigherLevelAndItsHillsAndKeepsTheLocalOnes()
        {
            // Here the other progress has only 10 seconds of play against the local 600, so it
            // brings just its level 5 and its hill Ruka. The local play time and the 44 m record
            // stay, and the unlocked hills become the union, Paimio then Ruka.
            GameProgress other = Copy();
            other.Player.ExperienceLevel = 5;
            other.Statistics.PlayedTime = 10;
            other.Statistics.TotalJumps = 0;
            other.UnlockedHills = new[] { "Ruka" };
            other.HillRecords.Clear();

            var local = new GameProgress();
            local.Load();
            local.MergeWith(other);

            Assert.Equal(5, local.Player.ExperienceLevel);
            Assert.Equal(600, local.Statistics.PlayedTime);
            Assert.Equal(new[] { "Paimio", "Ruka" }, local.UnlockedHills);
            Assert.Equal(44, local.HillRecords.Single().Distance);
        }

        /// <summary>
        /// The loaded progress goes through bytes and back, so each test edits a separate
        /// deserialized copy instead of the progress that Load filled.
        /// </summary>
        private GameProgress Copy()
        {
            var progress = new GameProgress();
            progress.Load();
            return GameProgress.FromBytes(progress.ToBytes());
        }
    }
}
