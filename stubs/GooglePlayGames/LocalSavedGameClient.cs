// Stands in for the Google Play Games plugin's saved-game client: each save is a file under
// persistentDataPath/PlayGames/SavedGames (NAME.bin, with NAME.txt holding played time and description).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    internal class LocalSavedGameClient : ISavedGameClient
    {
        private static readonly Regex ValidFilename = new Regex(@"^[a-zA-Z0-9\-._~]{1,100}$");
        private readonly PlayGamesPlatform platform;

        internal LocalSavedGameClient(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        private static string Folder
        {
            get { return Path.Combine(PlayGamesPlatform.DataFolder, "SavedGames"); }
        }

        /// <summary>
        /// Opens the file from this machine's folder once the name passes the check; source and
        /// resolutionStrategy are ignored, whereas the plugin opens the cloud copy and settles
        /// conflicts by the given strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check(filename == null || !ValidFilename.IsMatch(filename));
            callback(status, status == SavedGameRequestStatus.Success ? Load(filename, true) : null);
        }

        /// <summary>
        /// In place of the plugin's picker, this logs up to maxDisplayedSavedGames saves, newest
        /// first, and when signed in always reports UserClosedUI with null metadata, so no save is
        /// ever selected here.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!platform.SignedIn)
            {
                callback(SelectUIStatus.AuthenticationError, null);
                return;
            }
            string[] files = Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.bin") : new string[0];
            Debug.Log(uiTitle + ":" + string.Concat(files.Select(f => Load(Path.GetFileNameWithoutExtension(f), false))
                .OrderByDescending(g => g.LastModifiedTimestamp).Take((int)maxDisplayedSavedGames).Select(g => "\n  " + g)));
            callback(SelectUIStatus.UserClosedUI, null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check(metadata == null || !metadata.IsOpen);
            string path = status == SavedGameRequestStatus.Success ? Path.Combine(Folder, metadata.Filename + ".bin") : null;
            completedCallback(status, path == null ? null : File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check(metadata == null || !metadata.IsOpen || updatedBinaryData == null);
            if (status != SavedGameRequestStatus.Success)
            {
                callback(status, null);
                return;
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, metadata.Filename + ".bin"), updatedBinaryData);
            TimeSpan played = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed;
            File.WriteAllText(Path.Combine(Folder, metadata.Filename + ".txt"),
                played.Ticks.ToString(CultureInfo.InvariantCulture) + "\n" + (updateForMetadata.UpdatedDescription ?? metadata.Description));
            callback(status, Load(metadata.Filename, false));
        }

        private SavedGameRequestStatus Check(bool badInput)
        {
            return !platform.SignedIn ? SavedGameRequestStatus.AuthenticationError
                : badInput ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.Success;
        }

        private static SavedGameMetadata Load(string filename, bool open)
        {
            string info = Path.Combine(Folder, filename + ".txt");
            string data = Path.Combine(Folder, filename + ".bin");
            string[] lines = File.Exists(info) ? File.ReadAllText(info).Split(new[] { '\n' }, 2) : new[] { "0", "" };
            return new SavedGameMetadata
            {
                Filename = filename,
                IsOpen = open,
                TotalTimePlayed = TimeSpan.FromTicks(long.Parse(lines[0], CultureInfo.InvariantCulture)),
                Description = lines.Length > 1 ? lines[1] : "",
                LastModifiedTimestamp = File.Exists(data) ? File.GetLastWriteTime(data) : default(DateTime)
            };
        }

        private class SavedGameMetadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public DateTime LastModifiedTimestamp { get; set; }

            public override string ToString()
            {
                return Filename + " " + Description + " " + TotalTimePlayed + " " + LastModifiedTimestamp;
            }
        }
    }
}
