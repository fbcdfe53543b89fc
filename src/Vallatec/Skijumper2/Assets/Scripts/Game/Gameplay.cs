/*
 * Runs the in-game scene for a ski jump: it sets up the on-screen controls and panels, turns the
 * balance buttons into controller input, and reacts to jump, level and replay events raised
 * through EventManager. The flow is Awake freezing time, then Start and StartGame unfreezing it
 * and showing tap-to-start. StartLevel starts the level, the skijumper start event begins
 * recording, and OnLevelCompleted stops recording and hands scoring, records and achievements to
 * LevelCompleted. Pause and ResumeDelay share Time.timeScale, AudioListener.pause and the resume,
 * resumeTimer, levelStarted and showSkipButton fields. In replay mode most controls stay hidden
 * and the HUD shows only the replay name and playback time.
 */
using SmartLocalization;
using System;
using System.Collections;
using System.Text;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;
using Vallatec.Skijumper2.Assets.Scripts.GameObjects;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    public class Gameplay : Events.EventHandler
    {
        [Header("Controls")]
        public Button ButtonLeft;
        public Button ButtonRight;

        [Header("PauseMenu")]
        public RectTransform pauseMenu;

        [Header("GameUI")]
        public Button tapToContinueButton;

        public Button tapToStartButton;
        public Button pauseButton;
        public Button skipToNextLevelButton;
        public GameObject fader;

        [Header("Panels")]
        public GameObject AchievementLevel;

        public GameObject PersonalRecordPanel;
        /// <summary>
        /// Real time counted while a resume is in progress; ResumeDelay sets it back to zero when
        /// it finishes.
        /// </summary>
        public float resumeTimer = 0;

        public float resumeDelay = 0.5f;
        public float notificationTime = 4f;
        /// <summary>
        /// True from the moment ResumeDelay begins until it restores the time scale; Update only
        /// advances resumeTimer while this is set.
        /// </summary>
        public bool resume = false;

        public HUDManager hudManager;

        [Header("Replay")]
        public bool EnableRecording = true;

        public GameObject ReplayPanel;
        public Text replayTime;

        [Header("Save")]
        public GameObject SavePanel;

        public Button saveReplayButton;

        [Header("Tutorial")]
        public Tutorial Tutorial;

        private UnityEngine.Events.UnityAction _startLevelAction;
        private UnityEngine.Events.UnityAction _nextLevelAction;
        private UnityEngine.Events.UnityAction _skipToNextLevelAction;
        private UnityEngine.Events.UnityAction _pauseMenuAction;

        private HillGameObject _currentHill;

        private SkijumperController _controller;
        private ButtonPointerDownHandler _rightButtonEvent;
        private ButtonPointerDownHandler _leftButtonEvent;

        /// <summary>
        /// Multiplier applied to every balance push in FixedUpdate; 1 passes the raw unit input
        /// through unchanged.
        /// </summary>
        public float ControlFactor = 1f;
        private const string OPEN_BRACKET = "(";
        private const string CLOSE_BRACKET = ")";
        private const string COLON = ":";
        private const string DIVIDER = "/";
        private CameraShake shake;
        /// <summary>
        /// Remembers that the skip button was offered, so ResumeDelay can show it again after the
        /// pause menu has hidden it.
        /// </summary>
        private bool showSkipButton = false;
        /// <summary>
        /// Set by StartLevel and cleared on level completion; ResumeDelay restores the time scale
        /// to 1 only while this is true.
        /// </summary>
        private bool levelStarted = false;

        /// <summary>
        /// Static, so it keeps counting across scene loads for the life of the process;
        /// ShowPlayerName adds one each time it labels a practice round, and nothing in this class
        /// resets it.
        /// </summary>
        static int s_practiceRoundCount = 0;

        private void Awake()
        {
            // The fader stays on through Awake and is switched off at the end of Start, so it
            // covers the scene while UI state is being set up.
            fader.SetActive(true);
            shake = Camera.main.GetComponent<CameraShake>();
            _currentHill = GameObject.FindGameObjectWithTag(Tags.Hill).GetComponent<HillGameObject>();
            // The hill is found by its tag, so the scene must contain a tagged HillGameObject;
            // otherwise this line throws.
            GameManager.Instance().HillService.SetCurrentHill(_currentHill.SceneName);

            Debug.Log("Gameplay awake " + GameManager.Instance().GameType);

            // Button handlers and the pointer-down components are only wired outside replay mode,
            // which is why FixedUpdate checks the game type before reading them.
            if (GameManager.Instance().GameType != GameType.Replay)
            {
                _rightButtonEvent = ButtonRight.GetComponent<ButtonPointerDownHandler>();
                _leftButtonEvent = ButtonLeft.GetComponent<ButtonPointerDownHandler>();

                _startLevelAction = new UnityEngine.Events.UnityAction(StartLevel);
                tapToStartButton.onClick.AddListener(_startLevelAction);
                Text startText = tapToStartButton.GetComponentInChildren<Text>();
                if (GameManager.Instance().GameType != GameType.Tutorial)
                    startText.text = LanguageManager.Instance.GetTextValue("GameMenu_TapToStart");
                else
                    startText.text = LanguageManager.Instance.GetTextValue("GameMenu_TapToStartTutorial");
                // Tap-to-start is hidden here and shown again by StartGame during Start, once
                // GameManager state has been cleared.
                tapToStartButton.gameObject.SetActive(false);

                tapToContinueButton.gameObject.SetActive(false);

                // The continue button goes straight to the level manager's next-level call rather
                // than through this class.
                _nextLevelAction = new UnityEngine.Events.UnityAction(LevelManager.Instance().LevelNext);
                tapToContinueButton.onClick.AddListener(_nextLevelAction);

                skipToNextLevelButton.gameObject.SetActive(false);
                _skipToNextLevelAction = new UnityEngine.Events.UnityAction(SkipLevel);
                skipToNextLevelButton.onClick.AddListener(_skipToNextLevelAction);

                pauseMenu.gameObject.SetActive(false);
                _pauseMenuAction = new UnityEngine.Events.UnityAction(Pause);
                pauseButton.onClick.AddListener(_pauseMenuAction);

                saveReplayButton.gameObject.SetActive(false);
                SavePanel.gameObject.SetActive(false);
                ButtonLeft.gameObject.SetActive(true);
                ButtonRight.gameObject.SetActive(true);
                hudManager.gameObject.SetActive(false);
                ReplayPanel.gameObject.SetActive(false);
                Tutorial.gameObject.SetActive(false);
            }
            else
            {
                hudManager.gameObject.SetActive(false);
                pauseMenu.gameObject.SetActive(false);
                ButtonLeft.gameObject.SetActive(false);
                ButtonRight.gameObject.SetActive(false);
            }

            // Time is frozen from Awake until StartGame or StartLevel sets the scale back to 1;
            // StartGame does this only outside replay mode.
            Time.timeScale = 0;
            Debug.Log("Start Gameplay");
        }

        void Start()
        {
            // State is cleared before StartGame, so the round and player name that ShowPlayerName
            // reads come from a fresh state.
            GameManager.Instance().ClearState();
            // Later balance calls use this reference without a null check; a missing controller is
            // only logged here.
            _controller = FindObjectOfType<SkijumperController>();
            if (_controller == null)
            {
                Debug.LogError("Unable to initialize skijumper controller in gameplay");
            }
            fader.SetActive(false);
            StartGame();
        }

        private void Update()
        {
            if (GameManager.Instance().GameType == GameType.Replay)
            {
                // The replay clock text is rebuilt every frame from the replay service's current
                // frame.
                replayTime.text = UpdateTime();
            }
            // Escape acts as back: it leaves a replay for the replay list, and in every other mode
            // it opens the pause menu.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameManager.Instance().GameType == GameType.Replay)
                {
                    QuitToReplays();
                }
                else
                {
                    Pause();
                }
            }

            // Time.deltaTime follows Time.timeScale, so this sum grows only while the scale is
            // above zero.
            if (resume)
                resumeTimer += Time.deltaTime;
        }

        private void FixedUpdate()
        {
            if (GameManager.Instance().GameType != GameType.Replay)
            {
                // Right takes priority: when both buttons are held, only BalanceRight runs. Input
                // is applied once per physics step, so a held button pushes continuously at the
                // fixed timestep rate.
                if (_rightButtonEvent.PointerDown) BalanceRight();
                else
                if (_leftButtonEvent.PointerDown) BalanceLeft();
            }
        }

        private string UpdateTime()
        {
            StringBuilder sb = new StringBuilder();
            IReplayService<Rigidbody2D> srs = GameManager.Instance().ReplayService;
            // The frame is copied into a double so that the division below is a fractional ratio,
            // not integer division.
            double current = srs.CurrentFrame;
            try
            {
                // Replay position in whole seconds, scaled from the frame ratio (TotalTime is in
                // ms), split into minutes and seconds.
                double elapsed = (int)((current / srs.TotalFrames) * srs.CurrentReplay.TotalTime / 1000);
                double currentsec = elapsed % 60;
                double currentmin = (elapsed - currentsec) / 60;
                // For a total of 150 s, the branch below gives totalmin 2 and totaltime 30, so the
                // whole string reads "(01:15/02:30)".
                double totaltime = srs.CurrentReplay.TotalTime / 1000;
                int totalmin = 0;
                if (totaltime >= 60)
                {
                    totalmin = (int)(totaltime / 60);
                    totaltime %= 60;
                }
                sb.Append(OPEN_BRACKET);
                sb.Append(currentmin.ToString("00"));
                sb.Append(COLON);
                sb.Append(currentsec.ToString("00"));
                sb.Append(DIVIDER);
                sb.Append(totalmin.ToString("00"));
                sb.Append(COLON);
                sb.Append(totaltime.ToString("00"));
                sb.Append(CLOSE_BRACKET);

                return sb.ToString();
            }
            catch (Exception e)
            {
                if (srs.CurrentReplay == null)
                {
                    Debug.LogError("CurrentReplay null");
                }
                return e.Message;
            }
        }

        private void BalanceRight()
        {
            // Each push is a unit strength scaled by ControlFactor; with a factor of 0.5 the
            // controller receives 0.5.
            _controller.BalanceRight(1f * ControlFactor);
        }

        private void BalanceLeft()
        {
            _controller.BalanceLeft(1f * ControlFactor);
        }

        #region Events

        /// <summary>
        /// Each listener added here has a matching RemoveListener in UnsubscribeEvents, and the two
        /// lists must stay paired when handlers change.
        /// </summary>
        public override void SubscribeEvents()
        {
            EventManager.Instance.AddListener<LevelCompletedEvent>(OnLevelCompleted);
            EventManager.Instance.AddListener<SkijumperStartEvent>(OnSkijumperStarted);
            EventManager.Instance.AddListener<SkijumperJumpEvent>(OnSkijumperJump);
            EventManager.Instance.AddListener<PersonalBestRecordEvent>(OnPersonalBest);
            EventManager.Instance.AddListener<ExperienceLevelAchievedEvent>(OnLevelAchieved);
            EventManager.Instance.AddListener<SkijumperInstantiatedEvent>(OnSkijumperInstantiated);
            EventManager.Instance.AddListener<SkijumperDNSEvent>(OnSkijumperDNS);
            EventManager.Instance.AddListener<ReplayEventOccurredEvent>(OnReplayEventOccurred);
        }

        public override void UnsubscribeEvents()
        {
            EventManager.Instance.RemoveListener<LevelCompletedEvent>(OnLevelCompleted);
            EventManager.Instance.RemoveListener<SkijumperStartEvent>(OnSkijumperStarted);
            EventManager.Instance.RemoveListener<SkijumperJumpEvent>(OnSkijumperJump);
            EventManager.Instance.RemoveListener<PersonalBestRecordEvent>(OnPersonalBest);
            EventManager.Instance.RemoveListener<ExperienceLevelAchievedEvent>(OnLevelAchieved);
            EventManager.Instance.RemoveListener<SkijumperInstantiatedEvent>(OnSkijumperInstantiated);
            EventManager.Instance.RemoveListener<SkijumperDNSEvent>(OnSkijumperDNS);
            EventManager.Instance.RemoveListener<ReplayEventOccurredEvent>(OnReplayEventOccurred);
        }

        private void StartRecording()
        {
            // Every recording starts a new SkijumperReplay tagged with the current player and
            // hill; SaveCurrentReplay later fills in name, distance and speed.
            GameManager.Instance().ReplayService.Record(new SkijumperReplay(GameManager.Instance().PlayerService.CurrentPlayer.Name, _currentHill.Hill.Name));
        }

        private void OnReplayEventOccurred(ReplayEventOccurredEvent e)
        {
            // Replay events are forwarded whatever the game type; whether they are stored is left
            // to the replay service.
            GameManager.Instance().ReplayService.AddReplayEvent(e.ReplayEvent);
        }

        private void OnSkijumperInstantiated(SkijumperInstantiatedEvent e)
        {
            Debug.Log("Gameplay: Skijumper Instantiated. GameType: " + GameManager.Instance().GameType);
            // Only replays change the HUD here: it shows the replay's name with the score panels
            // hidden, next to the playback time panel.
            if (GameManager.Instance().GameType == GameType.Replay)
            {
                hudManager.SetName(GameManager.Instance().ReplayService.CurrentReplay.Name);
                hudManager.gameObject.SetActive(true);
                hudManager.HidePanels();
                ReplayPanel.gameObject.SetActive(true);
            }
        }

        private void OnSkijumperStarted(SkijumperStartEvent e)
        {
            // Recording, the pause button and the camera shake apply only to real jumps; replays
            // and the tutorial skip all three.
            if (GameManager.Instance().GameType != GameType.Replay && GameManager.Instance().GameType != GameType.Tutorial)
            {
                pauseButton.gameObject.SetActive(true);
                if (EnableRecording)
                    StartRecording();

                shake.ShakeCamera();
            }
        }

        public void OnSkijumperJump(SkijumperJumpEvent e)
        {
            // Shows the balance buttons again at take-off, since OnLevelCompleted hides them.
            ButtonLeft.gameObject.SetActive(true);
            ButtonRight.gameObject.SetActive(true);
        }

        private void SkipLevel()
        {
            // Clearing the flag stops ResumeDelay from bringing the button back after a later
            // pause.
            showSkipButton = false;
            skipToNextLevelButton.gameObject.SetActive(false);
            EventManager.Instance.Raise(new LevelSkippedEvent());
        }

        private void OnSkipButtonShown(ShowSkipButtonEvent e)
        {
            skipToNextLevelButton.gameObject.SetActive(true);
        }

        private void OnLevelAchieved(ExperienceLevelAchievedEvent e)
        {
            InstantiateAndHide(AchievementLevel);
            // Levels up to 10 count toward the level-10 achievement, 11 to 50 toward level-50, and
            // levels above 50 increment nothing; a level of 7 hits the first branch and 30 the
            // second.
            if (e.Level <= 10)
            {
                GameManager.Instance().Achievements.Increment("ACHIEVEMENT_LEVEL_10");
            }
            else
                if (e.Level <= 50)
            {
                GameManager.Instance().Achievements.Increment("ACHIEVEMENT_LEVEL_50");
            }
            GameManager.Instance().Achievements.FlushAchievements();
        }

        private void OnPersonalBest(PersonalBestRecordEvent e)
        {
            InstantiateAndHide(PersonalRecordPanel);
        }

        private void OnLevelCompleted(LevelCompletedEvent e)
        {
            // Order matters: flags and controls are reset first, then the replay is stopped and
            // offered for saving, and only after that does LevelCompleted score the jump. Clearing
            // levelStarted keeps a pause on the results screen from restoring the time scale.
            showSkipButton = false;
            levelStarted = false;
            skipToNextLevelButton.gameObject.SetActive(false);
            ButtonLeft.gameObject.SetActive(false);
            ButtonRight.gameObject.SetActive(false);
            pauseButton.gameObject.SetActive(false);
            if (GameManager.Instance().GameType != GameType.Tutorial)
                tapToContinueButton.gameObject.SetActive(true);
            // The save panel only appears when a recording was actually started, which is the same
            // set of game types that OnSkijumperStarted records in.
            if (EnableRecording && GameManager.Instance().GameType != GameType.Replay && GameManager.Instance().GameType != GameType.Tutorial)
            {
                GameManager.Instance().ReplayService.Stop();
                SavePanel.gameObject.SetActive(true);
                saveReplayButton.gameObject.SetActive(true);
            }
            if (GameManager.Instance().GameType == GameType.Tutorial)
            {
                Tutorial.GoToNextStage();
            }
            LevelCompleted();
        }

        public void SaveScreenshot()
        {
            GameManager.Instance().TakeScreenshot();
        }

        private IEnumerator SaveCurrentReplay()
        {
            // The cast assumes the current replay was created by StartRecording as a
            // SkijumperReplay.
            SkijumperReplay rep = (SkijumperReplay)GameManager.Instance().ReplayService.CurrentReplay;
            rep.Name = GenerageNameForReplay(rep.Date);
            rep.Hill = _currentHill.Hill.Name;
            // Distance and speed use two decimals in the current culture; a 123.456 jump is stored
            // as "123.46m".
            rep.Distance = GameManager.Instance().PointsService.CurrentJump.Distance.ToString("0.00") + "m";
            rep.Speed = GameManager.Instance().PointsService.CurrentJump.Speed.ToString("0.00");
            GameManager.Instance().ReplayService.CurrentReplay = rep;
            Debug.Log("Before read: " + rep.ToString());
            // Saving runs synchronously before the first yield, so the replay is written as soon
            // as StartCoroutine is called.
            GameManager.Instance().ReplayService.SaveReplay(rep.Name);

            // The single yield only ends the coroutine; nothing runs after it.
            yield return null;
        }

        private void OnSkijumperDNS(SkijumperDNSEvent e)
        {
            if (GameManager.Instance().GameType != GameType.Tutorial)
                tapToContinueButton.gameObject.SetActive(false);
        }

        private string GenerageNameForReplay(DateTime date)
        {
            // The name is built as hill, player and distance joined by underscores, for example
            // "HillA_Player_123.46m.rep"; the date parameter is not part of it.
            return _currentHill.Hill.Name + "_" + GameManager.Instance().PlayerService.CurrentPlayer.Name + "_" + GameManager.Instance().PointsService.CurrentJump.Distance.ToString("0.00") + "m" + ".rep";
        }

        public void SaveReplay()
        {
            // StartCoroutine runs SaveCurrentReplay up to its yield right away, so the save has
            // happened before the button is disabled. Disabling it blocks a second save of the
            // same jump.
            StartCoroutine(SaveCurrentReplay());
            saveReplayButton.interactable = false;
            SavePanel.gameObject.SetActive(false);
        }

        #endregion Events

        #region State functions

        private void StartGame()
        {
            // Replays skip all of this, so in replay mode the time scale set to 0 in Awake is not
            // changed here.
            if (GameManager.Instance().GameType != GameType.Replay)
            {
                Time.timeScale = 1;
                showSkipButton = false;
                tapToStartButton.gameObject.SetActive(true);
                tapToContinueButton.gameObject.SetActive(false);
                skipToNextLevelButton.gameObject.SetActive(false);
                SavePanel.gameObject.SetActive(false);
                saveReplayButton.gameObject.SetActive(false);
                hudManager.gameObject.SetActive(true);
                ButtonLeft.gameObject.SetActive(true);
                ButtonRight.gameObject.SetActive(true);
                ShowPlayerName();
                if (GameManager.Instance().GameType != GameType.Tutorial)
                {
                    // Clears the static tutorial flag for any non-tutorial game, so a flag left
                    // over from an earlier tutorial scene does not carry over.
                    Scripts.Tutorial.TutorialRunning = false;
                    pauseButton.gameObject.SetActive(true);
                    StartShowingRecords();
                }
            }
        }

        /// <summary>
        /// Handler for tap-to-start: it unfreezes time and marks the level as started, so later
        /// resumes restore the scale. The tutorial shows its own object instead of asking the level
        /// manager to start the level.
        /// </summary>
        private void StartLevel()
        {
            hudManager.windPanel.SetActive(true);
            levelStarted = true;
            Time.timeScale = 1f;
            if (GameManager.Instance().GameType == GameType.Tutorial)
            {
                pauseButton.gameObject.SetActive(false);
                hudManager.ShowPanels();
                Tutorial.gameObject.SetActive(true);
            }
            else
            {
                LevelManager.Instance().LevelStart();
            }
        }

        private void ShowPlayerName()
        {
            if (hudManager != null)
            {
                // The round is taken by casting the level manager's RoundIndex to Round, so the
                // index values must line up with the enum's members.
                GameManager.Instance().PointsService.CurrentJump.Round = (Round)LevelManager.Instance().RoundIndex;
                string playerFirstName = GameManager.Instance().PlayerService.CurrentPlayer.Name;
                // In the editor the label is only the player name prefixed with "Editor: ", and
                // the round switch is skipped.
                if (Application.isEditor)
                    playerFirstName = "Editor: " + playerFirstName;
                else
                    switch (GameManager.Instance().PointsService.CurrentJump.Round)
                    {
                        case Round.WarmUp:
                            playerFirstName = LanguageManager.Instance.GetTextValue("Points_Warmup") + playerFirstName;
                            break;

                        case Round.Round1:
                            playerFirstName = LanguageManager.Instance.GetTextValue("Points_1stRound") + playerFirstName;
                            break;

                        case Round.Round2:
                            playerFirstName = LanguageManager.Instance.GetTextValue("Points_2ndRound") + playerFirstName;
                            break;

                        case Round.Round3:
                            playerFirstName = LanguageManager.Instance.GetTextValue("Points_3rdRound") + playerFirstName;
                            break;

                        case Round.Practice:
                            s_practiceRoundCount += 1;
                            // Practice labels leave out the player name and show the running
                            // practice count and the hill name, for example the third practice on
                            // a hill formats count 3 into the localized "Points_Round" text.
                            playerFirstName = string.Format(LanguageManager.Instance.GetTextValue("Points_Round"), s_practiceRoundCount) + " " + GameManager.Instance().HillService.CurrentHill.Name;
                            break;

                        case Round.Tutorial:
                            playerFirstName = "Welcome";
                            break;

                        default:
                            // Any Round value not listed above throws, which would stop the HUD
                            // name from being set.
                            throw new Exception("Unknown round");
                    }

                hudManager.SetName(playerFirstName);
            }
        }

        #endregion State functions

        public void ShowSkipButton()
        {
            skipToNextLevelButton.gameObject.SetActive(true);
            skipToNextLevelButton.enabled = true;
            // The flag lets ResumeDelay show the button again after a pause.
            showSkipButton = true;
        }

        public void LevelCompleted()
        {
            if (GameManager.Instance().PointsService != null && GameManager.Instance().PointsService.CurrentEvent != null)
            {
                Debug.Log("Round (" + LevelManager.Instance().RoundIndex + "/" + GameManager.Instance().PointsService.CurrentEvent.Rounds + ")");
            }
            // Example: an event with Rounds = 2 is on its final round when RoundIndex is 2;
            // practice and tutorial are never final.
            bool isFinalRound = GameManager.Instance().GameType != GameType.Practice && GameManager.Instance().GameType != GameType.Tutorial && GameManager.Instance().PointsService.CurrentEvent.Rounds == LevelManager.Instance().RoundIndex;

            hudManager.ShowRoundScores((Round)LevelManager.Instance().RoundIndex, isFinalRound);
            foreach (var kvp in GameManager.Instance().PointsService.CurrentJump.StylePoints)
            {
                // Judge points are shown with one decimal, so 18.5 shows as "18.5" and 17 as
                // "17.0".
                hudManager.SetJudgePoints(kvp.Key, kvp.Value.ToString("F01"));
            }

            if (GameManager.Instance().GameType != GameType.Tutorial)
            {
                if (GameManager.Instance().GameType == GameType.Event)
                {
                    // Personal bests, score reporting and hill records are only checked in event
                    // games.
                    bool personalBest = GameManager.Instance().HillRecordService.IsPersonalBest(GameManager.Instance().PointsService.CurrentJump.Hill.Id, GameManager.Instance().PlayerService.CurrentPlayer.Id, GameManager.Instance().PointsService.CurrentJump);
                    if (personalBest && GameManager.Instance().Authenticated && Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        // The reported score is distance times GPGMultiplyer, truncated to a long;
                        // reporting is attempted only for a personal best, with a signed-in player
                        // and some network, and the result is only logged.
                        Social.ReportScore((long)(GameManager.Instance().PointsService.CurrentJump.Distance * GameConstants.GPGMultiplyer), GameManager.Instance().HillService.CurrentHill.LeaderBoardId, (bool success) =>
                        {
                            if (success)
                            {
                                Debug.Log("Hill record report succeed");
                            }
                            else
                            {
                                Debug.Log("Hill record reporting failed");
                            }
                        });
                    }
                    // A fall cancels the personal-best notice even when the distance qualifies;
                    // raising the event also reaches this class's own OnPersonalBest, which shows
                    // the record panel.
                    if (GameManager.Instance().GameType != GameType.Practice && SkijumperBehavior.HasFallen == false && personalBest)
                    {
                        Debug.Log("New personal best");
                        EventManager.Instance.Raise(new PersonalBestRecordEvent(GameManager.Instance().PointsService.CurrentJump.Distance));
                        // The hill record is checked only after a personal best, and a hill record
                        // adds to the player's statistics.
                        if (GameManager.Instance().HillRecordService.IsHillRecord(_currentHill.Hill.Id, GameManager.Instance().PlayerService.CurrentPlayer.Id, GameManager.Instance().PointsService.CurrentJump))
                        {
                            Debug.Log("New HillRecord! " + GameManager.Instance().PointsService.CurrentJump.Distance);
                            GameManager.Instance().PlayerStatisticsService.AddHillRecord(GameManager.Instance().PlayerService.CurrentPlayer.Id);
                        }
                    }
                }
                else if (GameManager.Instance().GameType == GameType.Practice)
                {
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_PRACTICE_1");
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_PRACTICE_2");
                }

                //Do not store the Warmup or Tutorial points since they will be showed before qualifications
                if (GameManager.Instance().PointsService != null)
                {
                    // Only the warm-up round is left out of the stored jump points.
                    if (GameManager.Instance().PointsService.CurrentJump.Round != Round.WarmUp)
                        GameManager.Instance().PointsService.AddJumpPoints(GameManager.Instance().PlayerService.CurrentPlayer.Id, GameManager.Instance().PointsService.CurrentJump);
                }

                // Both checks are strict: a jump that lands exactly on the K point or HS point
                // does not count as passing it.
                bool kp = GameManager.Instance().PointsService.CurrentJump.Distance > GameManager.Instance().HillService.CurrentHill.KPoint;
                bool hs = GameManager.Instance().PointsService.CurrentJump.Distance > GameManager.Instance().HillService.CurrentHill.HSPoint;
                // A telemark is counted only when the landing angles qualified and the jumper did
                // not fall.
                GameManager.Instance().PlayerStatisticsService.AddJump(GameManager.Instance().GameType, GameManager.Instance().PlayerService.CurrentPlayer.Id, GameManager.Instance().HillService.CurrentHill.Id,
                    SkijumperPhysicsBehavior.TelemarkLandingAngles && !SkijumperBehavior.HasFallen, SkijumperBehavior.HasFallen, kp, hs, GameManager.Instance().PointsService.CurrentJump.Distance);
                if (!SkijumperBehavior.HasFallen)
                {
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_LANDING_1");
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_LANDING_2");
                }

                if (kp)
                {
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_K_POINT_1");
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_K_POINT_2");
                }
                if (hs)
                {
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_HS_POINT_1");
                    GameManager.Instance().Achievements.Increment("ACHIEVEMENT_HS_POINT_2");
                }
                // Every increment made above, including the practice ones, is sent in this single
                // flush.
                GameManager.Instance().Achievements.FlushAchievements();
            }
        }

        /// <summary>
        /// Unity calls this when the app is suspended or resumed; only suspension opens the pause
        /// menu.
        /// </summary>
        public void OnApplicationPause(bool pause)
        {
            Debug.Log("OnApplicationPause " + pause);
            if (pause)
                Pause();
        }

        public void OnApplicationFocus(bool focus)
        {
            // Losing focus also pauses, so returning to the app always shows the pause menu
            // instead of a running jump.
            if (!focus)
            {
                Debug.Log("OnApplicationFocus " + focus);
                Pause();
            }
        }

        public void Pause()
        {
            if (resume)
            {
                float delay = resumeDelay - resumeTimer;
                Debug.Log("Resume delay " + delay);
                CoroutineUtil.WaitForRealSeconds(delay);
            }
            // Freezing time and audio together stops both physics and sound until ResumeDelay or
            // QuitToMainMenu restores them.
            AudioListener.pause = true;
            Time.timeScale = 0;
            // Recording is paused under the same conditions that started it in OnSkijumperStarted.
            if (EnableRecording && GameManager.Instance().GameType != GameType.Replay && GameManager.Instance().GameType != GameType.Tutorial)
            {
                GameManager.Instance().ReplayService.Pause();
            }
            pauseButton.gameObject.SetActive(false);
            skipToNextLevelButton.gameObject.SetActive(false);
            hudManager.gameObject.SetActive(false);
            pauseMenu.gameObject.SetActive(true);
        }

        public void Resume()
        {
            // The coroutine is started by its method name, so the string must be kept in step if
            // ResumeDelay is renamed.
            StartCoroutine("ResumeDelay");
        }

        private IEnumerator ResumeDelay()
        {
            // UI and recording come back at once, but the time scale stays at 0 for resumeDelay
            // seconds (0.5 by default) before play continues.
            resume = true;
            pauseButton.gameObject.SetActive(true);
            hudManager.gameObject.SetActive(true);
            pauseMenu.gameObject.SetActive(false);

            if (showSkipButton) skipToNextLevelButton.gameObject.SetActive(true);

            if (EnableRecording && GameManager.Instance().GameType != GameType.Replay && GameManager.Instance().GameType != GameType.Tutorial)
            {
                Debug.Log("Resume replay");
                GameManager.Instance().ReplayService.Resume();
            }
            yield return CoroutineUtil.WaitForRealSeconds(resumeDelay);
            // If the level has not started or is already completed, the scale is left as it is;
            // StartLevel sets it again when the player taps to start.
            if (levelStarted)
            {
                Debug.Log("LevelStarted: Resume to scale 1f");
                Time.timeScale = 1f;
            }
            AudioListener.pause = false;
            resume = false;
            resumeTimer = 0;
        }

        public void QuitToMainMenu()
        {
            // Time scale and audio pause are global and outlive this scene, so both are reset
            // before the level manager quits.
            Time.timeScale = 1;
            AudioListener.pause = false;
            LevelManager.Instance().QuitGame();
        }

        public void QuitToReplays()
        {
            // Playback is stopped before the current replay is passed to DeleteReplay, and the
            // "Replays" state is pushed before MainMenu loads.
            GameManager.Instance().ReplayService.Stop();
            GameManager.Instance().ReplayService.DeleteReplay(GameManager.Instance().ReplayService.CurrentReplay.Name);

            GameManager.Instance().PushState("Replays");
            SceneManager.LoadScene("MainMenu");
        }

        public void Exit()
        {
            // The GameManager quit routine runs only while the application is playing.
            if (Application.isPlaying)
            {
                GameManager.Instance().OnApplicationQuit();
            }
        }

        public void StartShowingRecords()
        {
            hudManager.ShowHillRecords(GameManager.Instance().HillService.CurrentHill.Id, GameManager.Instance().PlayerService.CurrentPlayer.Id);
        }

        public void SetLandingPoint(Vector2 point)
        {
            GameManager.Instance().PointsService.CurrentJump.LandingPoint = point;
        }

        public void SetDistange(float distance)
        {
            // The value is stored on the current jump and shown with two decimals, so 98.456
            // displays as "98.46m".
            GameManager.Instance().PointsService.CurrentJump.Distance = distance;
            hudManager.SetDistance(distance.ToString("0.00") + "m");
        }

        public void SetSpeed(float speed)
        {
            GameManager.Instance().PointsService.CurrentJump.Speed = speed;
            hudManager.ShowSpeed(speed);
        }

        public bool SpeedIsShown
        {
            get
            {
                return hudManager.SpeedShown;
            }
        }

        public void AddStylePoints(Judge j, double points)
        {
            GameManager.Instance().PointsService.CurrentJump.AddStylePoints(j, points);
            // The HUD total is refreshed only once judge E's points have been added; the last
            // argument is true only in the second round.
            if (j == Judge.E)
            {
                hudManager.SetScores((Round)LevelManager.Instance().RoundIndex, GameManager.Instance().PointsService.CurrentJump.TotalPoints, GameManager.Instance().PointsService.CurrentJump.Round == Round.Round2);
            }
        }

        #region Notification helpers

        /// <summary>
        /// Not called.
        /// </summary>
        private void ActivateAndHide(GameObject go, float seconds)
        {
            go.SetActive(true);
            StartCoroutine(HideInSeconds(go, seconds));
        }

        private void InstantiateAndHide(GameObject panel)
        {
            // Each call makes a new copy of the panel prefab, so several notices can be on screen
            // at once and each is removed by its own timer.
            GameObject feedbackInstance = Instantiate(panel);
            feedbackInstance.SetActive(true);
            // Passing true keeps the copy's world position; zeroing both offsets then makes its
            // rect match its anchors inside this object.
            feedbackInstance.transform.SetParent(gameObject.transform, true);
            feedbackInstance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            feedbackInstance.GetComponent<RectTransform>().offsetMin = Vector2.zero;

            // With the default notificationTime of 4, the copy is destroyed after four seconds.
            StartCoroutine(HideInSeconds(feedbackInstance, notificationTime));
        }

        private IEnumerator HideInSeconds(GameObject go, float seconds)
        {
            // The object is destroyed, not deactivated, so this fits only throwaway copies such as
            // those from InstantiateAndHide.
            yield return CoroutineUtil.WaitForRealSeconds(seconds);
            Destroy(go);
        }

        #endregion Notification helpers
    }
}
