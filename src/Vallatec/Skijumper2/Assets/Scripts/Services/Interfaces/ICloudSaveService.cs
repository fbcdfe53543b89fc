/*
 * Wraps saved-game calls on the Google Play Games types. Each call answers through a callback
 * whose first argument is the request or UI status.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
    public interface ICloudSaveService
    {
        void ShowSavedGameUI(string title, uint maxToDisplay, bool allowCreateNew, bool allowDelete, Action<SelectUIStatus, ISavedGameMetadata> callback);
		/// <summary>
		/// The ISavedGameMetadata delivered by this callback or by ShowSavedGameUI is the kind of
		/// value ReadBinaryData takes.
		/// </summary>
		void OpenSavedGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        /// <summary>
        /// DataSource picks cache-or-network versus network-only reads; the conflict strategy
        /// decides how differing saved copies are settled.
        /// </summary>
        void SaveGameData(string filename, DataSource datasource, ConflictResolutionStrategy conflictStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback);
	}
}
