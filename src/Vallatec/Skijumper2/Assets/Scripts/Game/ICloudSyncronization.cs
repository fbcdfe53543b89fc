/*
 * Declares cloud save syncing: load, save, and a callback that takes the saved-game write status
 * and its metadata.
 */
using GooglePlayGames.BasicApi.SavedGame;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    public interface ICloudSyncronization
    {
        void LoadFromCloud();
        void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game);
        void SaveToCloud();        
    }
}
