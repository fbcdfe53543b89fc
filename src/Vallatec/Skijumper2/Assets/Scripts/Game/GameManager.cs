using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.Security;
using Vallatec.Skijumper2.Assets.Scripts.Services;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// The one object that outlives scene loads: it makes the database and the services, keeps the
    /// game type, and runs the screen states of the loaded scene (found on each load, keyed by
    /// GetName()). Instance() finds it or makes it, so any scene can be started on its own.
    /// </summary>
    public class GameManager : MonoBehaviour, IGameManager, ICloudSyncronization
    {
        private static GameManager instance;

        private readonly Dictionary<string, AbstractState> states = new Dictionary<string, AbstractState>();
        private AbstractState currentState;
        private string pushedState;
        private float volumeBeforeMute;
        private float playedTimeMark;
        private bool initialized;

        public GameType GameType { get; set; }
        public IDatabase Database { get; private set; }
        public ISettingsService SettingsService { get; private set; }
        public IPlayersService PlayerService { get; private set; }
        public IPlayerStatisticsService PlayerStatisticsService { get; private set; }
        public IHillService HillService { get; private set; }
        public IHillRecordService HillRecordService { get; private set; }
        public IPointsService PointsService { get; private set; }
        public IZipService ZipService { get; private set; }
        public IReplayService<Rigidbody2D> ReplayService { get; private set; }
        public IGameEventService EventService { get; private set; }
        public IAchievementService Achievements { get; private set; }
        public ICloudSaveService CloudSaveService { get; private set; }
        public IGameConfig GameConfig { get; private set; }
        public bool Authenticated { get; private set; }
        public bool Authenticating { get; private set; }

        public static GameManager Instance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>() ?? new GameObject("GameManager").AddComponent<GameManager>();
                instance.Initialize();
            }
            return instance;
        }

        private void Awake()
        {
            // A MainMenu scene loaded again brings its own GameManager; the first one stays.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            Initialize();
        }

        private void Initialize()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            DontDestroyOnLoad(gameObject);

            Database = new LocalSkijumperDatabase(GameConstants.DatabaseName, new PlainCryptoService(), string.Empty, string.Empty);
            Database.Initialize();
            SettingsService = new SettingsService();
            PlayerService = new PlayersService(Database, true);
            PlayerStatisticsService = new PlayerStatisticsService(Database);
            HillService = new HillService(Database);
            HillRecordService = new HillRecordService(Database, PlayerService);
            PointsService = new PointsService();
            ZipService = new ZipService();
            ReplayService = gameObject.AddComponent<SkijumperReplayService>();
            EventService = new GameEventService(HillService, PointsService);
            Achievements = new GoogleAchievementService();
            CloudSaveService = new GoogleCloudSaveService();
            GameConfig = new GameConfigDebug();

            PlayGamesPlatform.DebugLogEnabled = GameConfig.PlayGamesDebugLogsEnabled;
            PlayGamesPlatform.Activate();
            AudioListener.volume = SettingsService.Volume;
            volumeBeforeMute = SettingsService.Volume > 0 ? SettingsService.Volume : 0.5f;
            playedTimeMark = Time.realtimeSinceStartup;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        /// <summary>
        /// Registers the loaded scene's states and enters the pushed state, or else the state named
        /// like the scene; the other states are exited so that one screen shows.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (instance != this)
            {
                return;
            }
            states.Clear();
            currentState = null;
            foreach (AbstractState state in FindObjectsOfType<AbstractState>())
            {
                state.Manager = this;
                states[state.GetName()] = state;
            }
            string first = pushedState ?? scene.name;
            pushedState = null;
            foreach (AbstractState state in states.Values)
            {
                if (state.GetName() != first)
                {
                    state.Exit(null);
                }
            }
            if (states.ContainsKey(first))
            {
                SwitchState(first);
            }
        }

        private void Update()
        {
            if (instance == this && currentState != null)
            {
                currentState.Tick();
            }
        }

        /// <summary>
        /// Exits the current state, then enters the named one with the state left. A state of
        /// another scene: "MainMenu" loads that scene and enters it there.
        /// </summary>
        public void SwitchState(string stateName)
        {
            AbstractState next;
            if (!states.TryGetValue(stateName, out next) || next == null)
            {
                if (stateName == GameScenes.MainMenu)
                {
                    PushState(stateName);
                    SceneManager.LoadScene(GameScenes.MainMenu);
                }
                else
                {
                    Debug.LogError("No state " + stateName + " in this scene");
                }
                return;
            }
            AbstractState previous = currentState;
            if (previous != null)
            {
                previous.Exit(next);
            }
            currentState = next;
            next.Enter(previous);
        }

        /// <summary>
        /// The state to enter when the MainMenu scene is next loaded.
        /// </summary>
        public void PushState(string stateName)
        {
            pushedState = stateName;
        }

        /// <summary>
        /// Called as a hill scene starts: a new jump on the current hill, the jumper's round flags
        /// reset, then the scene hears that its jumper is there.
        /// </summary>
        public void ClearState()
        {
            PointsService.CurrentJump = new JumpPoints(HillService.CurrentHill);
            FindObjectOfType<SkijumperBehavior>()?.Initialize();
            EventManager.Instance.Raise(new SkijumperInstantiatedEvent());
        }

        public void LoadSceneAsync(string sceneName)
        {
            SceneManager.LoadSceneAsync(sceneName);
        }

        /// <summary>
        /// 0 to 1, kept in the settings; 0 is muted.
        /// </summary>
        public float Volume
        {
            get { return SettingsService.Volume; }
            set
            {
                SettingsService.Volume = value;
                AudioListener.volume = value;
            }
        }

        public bool IsMuted
        {
            get { return Volume <= 0; }
        }

        /// <summary>
        /// Mutes, or when muted gives back the volume from before.
        /// </summary>
        public void Mute()
        {
            if (IsMuted)
            {
                Volume = volumeBeforeMute;
            }
            else
            {
                volumeBeforeMute = Volume;
                Volume = 0;
            }
        }

        public void Authenticate()
        {
            if (Authenticated || Authenticating)
            {
                return;
            }
            Authenticating = true;
            Social.localUser.Authenticate(success =>
            {
                Authenticated = success;
                // The achievements load only while Authenticating is set.
                if (success)
                {
                    Achievements.LoadAchievements();
                }
                Authenticating = false;
            });
        }

        /// <summary>
        /// Merges the saved game into the local progress and stores the result; the callback runs
        /// whatever the outcome.
        /// </summary>
        public void LoadFromCloud(Action callback)
        {
            if (!Authenticated)
            {
                callback();
                return;
            }
            CloudSaveService.OpenSavedGame(GameConstants.SkijumperSave, (status, game) =>
            {
                if (status != SavedGameRequestStatus.Success)
                {
                    callback();
                    return;
                }
                CloudSaveService.ReadBinaryData(game, (readStatus, data) =>
                {
                    GameProgress cloud = readStatus == SavedGameRequestStatus.Success && data != null && data.Length > 0 ? GameProgress.FromBytes(data) : null;
                    if (cloud != null)
                    {
                        AddPlayedTime();
                        GameProgress progress = new GameProgress();
                        progress.Load();
                        progress.MergeWith(cloud);
                        progress.Save();
                    }
                    callback();
                });
            });
        }

        public void LoadFromCloud()
        {
            LoadFromCloud(() => { });
        }

        public void SaveToCloud()
        {
            if (!Authenticated)
            {
                return;
            }
            AddPlayedTime();
            GameProgress progress = new GameProgress();
            progress.Load();
            byte[] data = progress.ToBytes();
            CloudSaveService.SaveGameData(GameConstants.SkijumperSave, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) =>
            {
                if (status != SavedGameRequestStatus.Success || data == null)
                {
                    SavedGameWritten(status, game);
                    return;
                }
                SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedPlayedTime(progress.TotalPlayingTime)
                    .WithUpdatedDescription(progress.ToString())
                    .Build();
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, update, data, SavedGameWritten);
            });
        }

        public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            Debug.Log("Saved game written: " + status);
        }

        public void TakeScreenshot()
        {
            string folder = Path.Combine(Application.persistentDataPath, GameConstants.ScreenshotPath);
            Directory.CreateDirectory(folder);
            ScreenCapture.CaptureScreenshot(Path.Combine(folder, "Skijumper2_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png"));
        }

        /// <summary>
        /// Adds the seconds played since the last call to the current player's statistics.
        /// </summary>
        private void AddPlayedTime()
        {
            int seconds = (int)(Time.realtimeSinceStartup - playedTimeMark);
            if (seconds > 0 && PlayerService.CurrentPlayer != null)
            {
                PlayerStatisticsService.UpdatePlayedTime(PlayerService.CurrentPlayer.Id, seconds);
                playedTimeMark += seconds;
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused && instance == this)
            {
                AddPlayedTime();
            }
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        public void OnApplicationQuit()
        {
            // A MainMenu scene's own GameManager, which goes at the end of the frame, has no services.
            if (instance != this)
            {
                return;
            }
            AddPlayedTime();
            PlayerPrefs.Save();
        }
    }
}
