/*
 * Holds one player's progress as a serializable snapshot: the player, statistics, personal hill
 * records, unlocked hill scene names and settings. Load fills it from the GameManager services,
 * and Save writes it back to them. ToBytes and FromBytes turn it into and out of a BinaryFormatter
 * byte array. MergeWith folds a second snapshot into this one field by field. The constructor,
 * Load and Save all reach services through GameManager.Instance(), so the manager must be ready
 * before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game.Extensions;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// BinaryFormatter needs this attribute here and on every type reachable from the fields below,
    /// or ToBytes fails and returns null.
    /// </summary>
    [Serializable]
    
    
        

   public class GameProgress
    {
        #region Properties
        
        public TimeSpan TotalPlayingTime;
        public PlayerStatistics Statistics;
        public Player Player;
        public List<PersonalHillRecord> HillRecords;
        /// <summary>
        /// Holds hill scene names, not ids; Save resolves each name back to an id before unlocking.
        /// </summary>
        public string[] UnlockedHills;
        public GameProgressSettings Settings { get; set; } 
        #endregion
        #region Constructors

        public GameProgress()
        {
            Player = new Player();
            Statistics = new PlayerStatistics();
            HillRecords = new List<PersonalHillRecord>();
            // Starts as seconds since the application started; Load overwrites it with the stored
            // Statistics.PlayedTime.
            TotalPlayingTime = TimeSpan.FromSeconds(Time.realtimeSinceStartup);
            // Copies the current SettingsService values. BinaryFormatter does not run
            // constructors, so an instance from FromBytes holds only the serialized values.
            Settings = new GameProgressSettings();
        #endregion

            }

    
    /// <summary>
    /// If the other snapshot has more played time, it replaces every field and the method returns.
    /// Otherwise each part is merged on its own.
    /// </summary>
    public void MergeWith(GameProgress other)
        {
        
                if (other.Statistics.PlayedTime > Statistics.PlayedTime)
                {
                    Debug.Log("Other is older than current, replacing GameProgress");
                    Player = other.Player;
                    Statistics = other.Statistics;
                    HillRecords = other.HillRecords;
                    TotalPlayingTime = other.TotalPlayingTime;
                    UnlockedHills = other.UnlockedHills;
                    Settings = other.Settings;
                    return;
                }

                Debug.Log("Merging other");

                if (other.Player != null)
                {
                    // Example: at level 5 with 900 points against level 5 with 1200 points, the
                    // other player wins. At level 6 against level 5, the higher level wins
                    // whatever the points.
                    if (
                        other.Player.ExperienceLevel > Player.ExperienceLevel ||
                        other.Player.ExperienceLevel == Player.ExperienceLevel &&
                        other.Player.ExperiencePoints > Player.ExperiencePoints)
                    {
                        Player = other.Player;
                    }
                }

                // The early return above means this point is reached only when the other's
                // PlayedTime is not greater. Replacement here therefore turns on the other having
                // more TotalJumps.
                if (
                    other.Statistics.TotalJumps > Statistics.TotalJumps ||
                    other.Statistics.PlayedTime > Statistics.PlayedTime ||
                    other.Statistics.PlayedTime > Statistics.PlayedTime)
                {
                    Statistics = other.Statistics;
                }

                // The longer record of each player and hill, and the hills unlocked in either.
                HillRecords = HillRecords.Concat(other.HillRecords).GroupBy(r => new { r.PlayerId, r.HillId })
                    .Select(g => g.OrderByDescending(r => r.Distance).First()).ToList();
                // Union keeps this snapshot's order and drops duplicates; for example {"A","B"}
                // with {"B","C"} gives {"A","B","C"}.
                UnlockedHills = UnlockedHills.Union(other.UnlockedHills).ToArray();

        }

        public void Load()
        {
            if (GameManager.Instance().PlayerService.CurrentPlayer != null)
            {
                // The as cast gives null if the current player is not a Player. Player is then
                // cleared, and the lookups below are skipped.
                Player = GameManager.Instance().PlayerService.CurrentPlayer as Player;
            }

            if (Player != null)
            {
                Statistics = GameManager.Instance().PlayerStatisticsService.GetPlayerStatistics(Player.Id);
                HillRecords = GameManager.Instance().HillRecordService.GetPersonalHillRecords(Player.Id);
            }

            UnlockedHills = GameManager.Instance().HillService.GetUnlockedHills().Select(c => c.SceneName).ToArray();
            // Reads Statistics after the block above, so it uses the service's statistics when a
            // player exists and the constructor's otherwise.
            TotalPlayingTime = TimeSpan.FromSeconds(Statistics.PlayedTime);
            Settings = GameManager.Instance().SettingsService.ToGameProgressSettings();
            
        }

        public void Save()
        {
            if (Player != null)
            {
                Debug.Log("Saving GameProgress Player");

                // The second argument is true only when no stored player has this Id. Afterwards
                // the saved player becomes the current one.
                GameManager.Instance().PlayerService.SavePlayer(Player, GameManager.Instance().PlayerService.GetPlayer(Player.Id) == null);
                GameManager.Instance().PlayerService.SetCurrentPlayer(Player);
            }

            // Statistics are written only when they belong to the player being saved, so
            // statistics carrying another PlayerId are not stored.
            if (Statistics != null && Player != null && Statistics.PlayerId == Player.Id)
            {
                Debug.Log("Saving GameProgress Statistics");
                GameManager.Instance().PlayerStatisticsService.SavePlayerStatistics(Statistics);
            }

            Debug.Log("Saving GameProgress HillRecords");
            foreach (var hr in HillRecords)
            {
                bool personalBest = GameManager.Instance().HillRecordService.IsPersonalBest(hr);

            }

            Debug.Log("Saving GameProgress Unlocked Hills");
            foreach (var s in UnlockedHills)
            {
                // Looks up the hill by scene name to get its Id, because UnlockedHills stores
                // names.
                var hillId = GameManager.Instance().HillService.GetHillWithSceneName(s).Id;
                GameManager.Instance().HillService.UnlockHill(hillId);
            }

            Debug.Log("Saving GameProgressSettings");
            // Colours travel as strings; StrToColor must parse the form that the ToString calls in
            // the GameProgressSettings constructor produce.
            GameManager.Instance().SettingsService.Boot = Settings.Boot.StrToColor();
            GameManager.Instance().SettingsService.Goggles = Settings.Goggles.StrToColor();
            GameManager.Instance().SettingsService.GogglesString = Settings.GogglesString.StrToColor();
            GameManager.Instance().SettingsService.Hand = Settings.Hand.StrToColor();
            GameManager.Instance().SettingsService.Helmet = Settings.Helmet.StrToColor();
            GameManager.Instance().SettingsService.Leg = Settings.Leg.StrToColor();
            GameManager.Instance().SettingsService.MaxSwipeTime = Settings.MaxSwipeTime;
            GameManager.Instance().SettingsService.MinimumSwipeDistance = Settings.MinimumSwipeDistance;
            GameManager.Instance().SettingsService.OrthographicZoomSpeed = Settings.OrthographicZoomSpeed;
            GameManager.Instance().SettingsService.PerspectiveZoomSpeed = Settings.PerspectiveZoomSpeed;
            GameManager.Instance().SettingsService.ShowHillPreview = Settings.ShowHillPreview;
            GameManager.Instance().SettingsService.ShowPreviousJump = Settings.ShowPreviousJump;
            GameManager.Instance().SettingsService.ShowWorldRecord = Settings.ShowWorldRecord;
            GameManager.Instance().SettingsService.SkiLeft = Settings.SkiLeft.StrToColor();
            GameManager.Instance().SettingsService.SkiRight = Settings.SkiRight.StrToColor();
            GameManager.Instance().SettingsService.Torso = Settings.Torso.StrToColor();
            GameManager.Instance().SettingsService.TutorialChecked = Settings.TutorialChecked;
            GameManager.Instance().SettingsService.Volume = Settings.Volume;
            GameManager.Instance().SettingsService.WarmUpRound = Settings.WarmUpRound;
        }

        /// <summary>
        /// Returns null instead of throwing when serialization fails, after logging the message.
        /// </summary>
        public byte[] ToBytes()
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (var ms = new MemoryStream())
                {
                    bf.Serialize(ms, this);
                    return ms.ToArray();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to serialize GameProgress." + e.Message);
                return null;
            }
        }

        public static GameProgress FromBytes(byte[] byteArray)
        {
            // A null array gives null, the same result as a failed deserialization.
            if (byteArray == null) return null;
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    memoryStream.Write(byteArray, 0, byteArray.Length);
                    // Write leaves the position at the end of the stream; rewinding lets
                    // Deserialize read from the first byte.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    // The cast throws if the bytes hold a different type; the catch below then
                    // turns that into a null result.
                    return (GameProgress)formatter.Deserialize(memoryStream);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to Deserialize from bytes." + e.Message);
                return null;
            }
        }

        public override string ToString()
        {
            return Player.ToString() + " HR: " + HillRecords.Count()+ " Stats: "+Statistics.ToString();
        }
    }
}
