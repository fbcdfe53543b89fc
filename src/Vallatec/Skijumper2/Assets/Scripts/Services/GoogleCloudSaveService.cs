/*
 * Forwards Google Play Games saved-game calls to the client on Social.Active and logs every call;
 * Social.Active must be a PlayGamesPlatform, or the cast throws. A saved game is opened by name or
 * picked in the platform's selection UI, and the metadata those callbacks return is what
 * ReadBinaryData needs to fetch the bytes.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    public class GoogleCloudSaveService : Interfaces.ICloudSaveService
    {
        public GoogleCloudSaveService()
        {
        }

        /// <summary>
        /// Uses a fixed source and strategy: cached data where available, and on conflict the copy
        /// with the longest playtime wins.
        /// </summary>
        public void OpenSavedGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("CloudSave: OpenSavedGame");
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename,
               DataSource.ReadCacheOrNetwork,
               ConflictResolutionStrategy.UseLongestPlaytime,
               callback);
        }

        /// <summary>
        /// Opens the named save just as OpenSavedGame does, but with the caller's data source and
        /// conflict strategy; it writes no data itself.
        /// </summary>
        public void SaveGameData(string filename, 
            DataSource datasource, 
            ConflictResolutionStrategy conflictStrategy, 
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("CloudSave: SaveGameData");

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename,
                datasource,
                conflictStrategy,
                callback);
        }

        public void ShowSavedGameUI(string title, 
            uint maxToDisplay, 
            bool allowCreateNew, 
            bool allowDelete, 
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("CloudSave: ShowSavedGameUI");

            ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI(title,
                    maxToDisplay,
                    allowCreateNew,
                    allowDelete,
                    callback);

        }

        public void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback)
        {
            Debug.Log("CloudSave: ReadBinaryData");

            ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, callback);
        }
    }
}
