/*
 * Runs a jumping session as a sequence of scenes. StartGame resets the session and picks a round
 * mode, and LevelLoad chooses and loads the scene for the current level index. LevelNext moves
 * play on to the next player, round or hill, or to a results scene. LevelCompleted freezes time
 * and adds CPU jumps. The indexes live in static fields, so every instance shares them and they
 * persist across scene loads. Players, points, hills and settings come from GameManager services.
 * StartGame must run before LevelNext or LevelLoad so that indexes and the current event are set.
 */
#region

using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using UnityEngine;
using UnityEngine.SceneManagement;

#endregion

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// LevelManager for controlling game levels
    /// </summary>
    public class LevelManager
    {
        /// <summary>
        /// Created on first use by Instance(); the constructor is public, but the indexes are
        /// static, so other instances would still see the same state.
        /// </summary>
        protected static LevelManager s_Instance;

        private static int m_levelIndex;
        private static int m_playerIndex;

        // tells if warm up or round
        private static int m_roundIndex;

        /// <summary>
        /// Set when LevelNext loads HillResults, so the next LevelNext call moves the player on
        /// instead of showing results again; cleared when every selected player has finished a
        /// round.
        /// </summary>
        private static bool m_hillResultsShown;

        private bool m_paused;

        public LevelManager()
        {
        }


        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>LevelManager instance.</returns>
        public static LevelManager Instance()
        {
            // First call creates the instance; later calls return the same object.
            if (s_Instance == null)
            {
                Debug.Log("Initialize LevelManager");
                s_Instance = new LevelManager();
            }
            return s_Instance;
        }



        /// <summary>
        /// Check for pause state
        /// </summary>
        /// <returns>True if paused</returns>
        public bool Paused
        {
            get { return m_paused; }
        }

        /// <summary>
        /// Current level index
        /// </summary>
        /// <returns>Index of the current level.</returns>
        public int LevelIndex
        {
            get { return m_levelIndex; }
            internal set { m_levelIndex = value; }
        }

        /// <summary>
        /// Current player index
        /// </summary>
        /// <returns>Index of the current player.</returns>
        public int PlayerIndex
        {
            get { return m_playerIndex; }
            private set { m_playerIndex = value; }
        }

        /// <summary>
        /// Current round index, warm up or judging
        /// </summary>
        public int RoundIndex
        {
            get { return m_roundIndex; }
            private set { m_roundIndex = value; }
        }

        /// <summary>
        /// Current game type
        /// </summary>
        public GameType GameType
        {
            // Reads and writes GameManager's value, so setting it changes the game type
            // everywhere.
            get { return GameManager.Instance().GameType; }
            private set { GameManager.Instance().GameType = value; }
        }

        /// <summary>
        /// Current scene that is being played
        /// </summary>
        /// <returns>Current Scene</returns>
        public string CurrentGameScene { get; private set; }

        /// <summary>
        /// Replay latest event
        /// </summary>
        public void ReplayEvent()
        {
            // Uses the GameEvent of PointsService.CurrentEvent, so an event must already have been
            // started.
            StartGame(GameManager.Instance().GameType, GameManager.Instance().PointsService.CurrentEvent.GameEvent);
        }

        /// <summary>
        /// Start new game
        /// </summary>
        public void StartGame(GameType gameType, GameEvent gameEvent)
        {
            Debug.Log("StartGame: GameType: " + gameType + " GameEvent: " + gameEvent +
                      " TutorialCheck: " + GameManager.Instance().SettingsService.TutorialChecked);
            GameType = gameType;

            // If the tutorial is unchecked, the else branch calls StartGame again with Tutorial,
            // which passes this test, so it recurses only once.
            if (GameType == GameType.Tutorial || GameManager.Instance().SettingsService.TutorialChecked)
            {
                // LevelCompleted sets timeScale to 0, so a new game must resume time.
                Time.timeScale = 1;
                GameManager.Instance().PointsService.Clear();
                // The first selected player starts, whatever index a game before left.
                PlayerIndex = 0;
                SetCurrentPlayer();

                // Event
                if (GameType == GameType.Event)
                {
                    IGameEventResults results = GameManager.Instance().EventService.GetEventResults(gameEvent);
                    // Stored results are cleared so a replayed event starts with no points.
                    results.Clear();
                    GameManager.Instance().PointsService.CurrentEvent = results;
                    // Event rounds start at 0 when a warm-up is enabled, otherwise at 1.
                    RoundIndex = SetRound();

                    // Generate cpu players
                    GameManager.Instance().PlayerService.GenerateCpuPlayers(25);
                }
                else if (GameManager.Instance().GameType == GameType.Practice)
                {
                    // 100 and 99 lie outside the event round range; LevelCompleted checks for them
                    // and skips CPU jumps.
                    RoundIndex = 100;
                }
                else
                { 
                    // Any other game type, such as Tutorial, gets 99.
                    RoundIndex = 99;
                }

                // Reset current selections
                LevelIndex = 0;
                m_hillResultsShown = false;
                m_paused = false;
                LevelLoad();
            }
            else
            {
                StartGame(GameType.Tutorial, GameEvent.None);
            }
        }

        /// <summary>
        /// Quit game and load main menu
        /// </summary>
        public void QuitGame()
        {
            Tutorial.TutorialRunning = false;
            m_hillResultsShown = false;
            m_paused = false;
            LevelIndex = 0;
            PlayerIndex = 0;
            RoundIndex = 0;
            GameManager.Instance().PushState("MainMenu");
            SceneManager.LoadScene("MainMenu");
        }

  
        /// <summary>
        /// Load game level according to Level Index
        /// </summary>
        public void LevelLoad()
        {
            Debug.Log("LevelManager: LevelLoad");
            if (GameType == GameType.Event)
            {
                // Once LevelIndex passes the event's last hill, the game returns to the main menu.
                if (GameManager.Instance().PointsService.CurrentEvent.Hills.Count > LevelIndex)
                {
                    Hill tmpHill = GameManager.Instance().PointsService.CurrentEvent.Hills[LevelIndex];
                    CurrentGameScene = tmpHill.SceneName;
                }
                else
                {
                    Debug.Log("Out of index, quitting game");
                    QuitGame();
                    return;
                }
            }
            else if (GameManager.Instance().GameType == GameType.Practice &&
                     GameManager.Instance().HillService.PracticeHills.Count == 0)
            {
                // With no practice hills, the active scene is loaded again.
                CurrentGameScene = SceneManager.GetActiveScene().name;
            }
            else if (GameType == GameType.Tutorial)
            {
                // The tutorial always looks up the hill named "Paimio".
                CurrentGameScene = GameManager.Instance().HillService.GetHill("Paimio").SceneName;
            }
            else
            {
                // PracticeHills entries are passed to GetHill; LevelNext wraps LevelIndex, so it
                // stays in range here.
                Hill tmpHill = GameManager.Instance().HillService.GetHill(GameManager.Instance().HillService.PracticeHills[LevelIndex]);
                CurrentGameScene = tmpHill.SceneName;
            }

            // The current hill is set before loading so CPU jump generation and hill results use
            // it.
            GameManager.Instance().HillService.SetCurrentHill(CurrentGameScene);
            Debug.Log("CurrentScene: " + CurrentGameScene);
            GameManager.Instance().LoadSceneAsync(CurrentGameScene);

        }

        /// <summary>
        /// Change to next level according to event & round indexes
        /// </summary>
        public void LevelNext()
        { 
            // Listeners are notified before any index changes.
            EventManager.Instance.Raise(new LevelNextEvent());

            // Event results, so not tutorial or practice
            if (GameManager.Instance().GameType == GameType.Event && RoundIndex != 0 && !m_hillResultsShown)
            {
                // Only after the event's last round are the hill results calculated. Example, one
                // player, Rounds 2, warm-up on: round 0 skips this branch; round 1 shows
                // HillResults without calculating; round 2 calculates and shows them.
                if (RoundIndex == GameManager.Instance().PointsService.CurrentEvent.Rounds)
                {
                    GameManager.Instance().PointsService.CurrentEvent.CalculateIndividualHillResults(GameManager.Instance().HillService.CurrentHill.Id);

                }

                // The flag keeps the following LevelNext call out of this branch, so it advances
                // the player.
                m_hillResultsShown = true;
                // HillResults
                SceneManager.LoadScene("HillResults");
                
            }
            else
            {
                // Going past the last selected player ends the round for everyone.
                PlayerIndex++;
                if (PlayerIndex == GameManager.Instance().PlayerService.SelectedPlayers.Count)
                {

                    if (GameType == GameType.Event)
                    {

                        // After the last round, play moves to the next hill and the round restarts
                        // at the warm-up setting.
                        if (RoundIndex == GameManager.Instance().PointsService.CurrentEvent.Rounds)
                        {
                            LevelIndex++;
                            RoundIndex = SetRound();
                            PlayerIndex = 0;

                            // After the final hill, the summary loads and the method returns
                            // before LevelLoad, which would otherwise quit on an out-of-range
                            // index.
                            if (GameManager.Instance().PointsService.CurrentEvent.Hills.Count == LevelIndex)
                            {
                                SceneManager.LoadScene("PointsSummary");
                                return;
                            }
                        }
                        else
                        {
                            // Otherwise the same hill is played again for the next round, starting
                            // from the first player.
                            RoundIndex += 1;
                            PlayerIndex = 0;
                        }

                        m_hillResultsShown = false;
                    }
                    else
                    {
                        // Non-event games cycle the practice hills. With 3 hills, LevelIndex runs
                        // 0, 1, 2, then back to 0.
                        LevelIndex += 1;
                        RoundIndex = 100;
                        PlayerIndex = 0;

                        if (GameManager.Instance().HillService.PracticeHills.Count == LevelIndex)
                        {
                            LevelIndex = 0;
                        }
                    }
                }
                
                // PlayerIndex is now either reset to 0 or still below the player count.
                SetCurrentPlayer();
                LevelLoad();
            }
        }

        private void GenerateCpuJumpResults()
        {
            foreach (var player in GameManager.Instance().PlayerService.CPUPlayers)
            {
                // A score is generated for each CPU player on the current hill.
                var jump = GameManager.Instance().PointsService.GeneratePointsForPlayer(player,GameManager.Instance().HillService.CurrentHill);
                // RoundIndex is cast to Round. It is only reached for event rounds, because
                // LevelCompleted filters out 0, 99 and 100.
                jump.Round = (Round)RoundIndex;
                GameManager.Instance().PointsService.AddJumpPoints(player.Id, jump);
            }
        }

        /// <summary>
        /// Send level completed event
        /// </summary>
        public void LevelCompleted()
        {

            // CPU jumps are added only for judged event rounds, not for the warm-up, practice or
            // tutorial.
            if (RoundIndex != 100 && RoundIndex != 0 && RoundIndex != 99)
            {
                GenerateCpuJumpResults();
            }
            //Pause
            Time.timeScale = 0;
            
            // Raised after the CPU points are added, so listeners see complete results for the
            // round.
            EventManager.Instance.Raise(new LevelCompletedEvent());
        }

        /// <summary>
        /// Send level started event
        /// </summary>
        public void LevelStart()
        {
            EventManager.Instance.Raise(new LevelStartedEvent());
        }

        private void SetCurrentPlayer()
        {
            Debug.Log("SetCurrentPlayer: " + PlayerIndex);

            // PlayerIndex must be within SelectedPlayers.
            GameManager.Instance().PlayerService.SetCurrentPlayer(GameManager.Instance().PlayerService.SelectedPlayers[PlayerIndex] as Player);
        }

        /// <summary>
        /// The warm-up setting is read on every call, so a change takes effect at the start of the
        /// next hill.
        /// </summary>
        private int SetRound()
        {
            // Round Index
            // 0 warm up
            // 1 Round
            return GameManager.Instance().SettingsService.WarmUpRound ? 0 : 1;

        }
        
    }
}
