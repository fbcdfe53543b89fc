/*
 * Runs the main menu. Awake wires the menu and social buttons once, and every entry starts
 * authentication. Each frame, Tick shows authentication and loading messages and starts a single
 * cloud load once the player is signed in. Most navigation handlers first require at least one
 * player, showing the new-player dialog otherwise, and then call FadeToAnotherState. That method
 * plays a fade animation and hands the target state name to an animator behaviour, which performs
 * the actual switch.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.Testing;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    public class MainMenuState : DebugState
    {
        [Header("Char UI")]
        public Canvas canvas;

        [Header("Panels")]
        public GameObject modalPanelGo;

        [Header("Buttons...")]
        public GameObject hillButton;
        public GameObject playButton;
        public GameObject replayButton;
        public GameObject infoButton;
        public GameObject hillrecordsButton;

        [Header("Social media")]
        public GameObject facebookButton;
        public GameObject twitterButton;
        public GameObject youtubeButton;
        public GameObject vallatecButton;

        [Header("PlayerHUD")]
        public PlayerHUD playerHUD;

        [Header("Animator")]
        public Animator fadeToWhiteAnimator;
        public float fadeTime;

        [Header("Info")]
        public Text InfoText;

        public static bool authenticate = true;

        /// <summary>
        /// Neither flag is reset in Enter, so the authenticating message and the cloud load happen
        /// at most once for this component's lifetime, even across several visits to the menu.
        /// </summary>
        private bool triedAuthentication = false;
        private bool loadedFromCloud = false;

        /// <summary>
        /// Listeners are added here rather than in Enter, so returning to the menu does not
        /// register duplicates.
        /// </summary>
        private void Awake()
        {
            playButton.GetComponent<Button>().onClick.AddListener(OnGameMode);
            replayButton.GetComponent<Button>().onClick.AddListener(OnReplays);
            infoButton.GetComponent<Button>().onClick.AddListener(OnAchievements);
            hillrecordsButton.GetComponent<Button>().onClick.AddListener(OnHillrecords);
            hillButton.GetComponent<Button>().onClick.AddListener(OnHills);
            facebookButton.GetComponent<Button>().onClick.AddListener(OnFacebook);
            twitterButton.GetComponent<Button>().onClick.AddListener(OnTwitter);
            youtubeButton.GetComponent<Button>().onClick.AddListener(OnYoutube);
            vallatecButton.GetComponent<Button>().onClick.AddListener(OnVallatec);

            fadeToWhiteAnimator.gameObject.SetActive(false);
        }

        public override void Enter(AbstractState from)
        {
            // Restores normal speed on every entry. At a timeScale of 0, an Animator in its
            // default update mode would not advance, and the fade that leads to state changes
            // would not finish.
            Time.timeScale = 1.0f;

            canvas.gameObject.SetActive(true);
            // The overlay stays active after a fade, so it is hidden again here to uncover the
            // menu.
            fadeToWhiteAnimator.gameObject.SetActive(false);

            // always authenticate
            GameManager.Instance().Authenticate();
            playerHUD.InitializeHUD();
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            return "MainMenu";
        }

        public override void Tick()
        {
            bool authenticating = GameManager.Instance().Authenticating;
            // The HUD is hidden while authentication is in progress.
            playerHUD.gameObject.SetActive(!authenticating);

            // One branch runs per frame. The first runs while authentication is under way and not
            // yet tried. The second runs on the first frame after sign-in succeeds and starts
            // LoadFromCloud with CloudLoadCompleted as its callback. Any other frame hides
            // InfoText.
            if (authenticating && !GameManager.Instance().Authenticated && !triedAuthentication)
            {
                // first time visiting
                InfoText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MainMenu_Authenticating");
                triedAuthentication = true;
            }
            else if (GameManager.Instance().Authenticated && !loadedFromCloud)
            {
                GameManager.Instance().LoadFromCloud(CloudLoadCompleted);
                loadedFromCloud = true;
                InfoText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MainMenu_LoadingGameProgress");
            }
            else
            {
                InfoText.gameObject.SetActive(false);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape here opens the quit confirmation instead of switching state.
                playerHUD.ShowQuitConfirmationDialog();
            }
        }

        /// <summary>
        /// Callback for LoadFromCloud; rebuilds the HUD so it reflects the loaded player data.
        /// </summary>
        private void CloudLoadCompleted()
        {
            ShowDebug("Player syncronized");
            playerHUD.InitializeHUD();
        }

        /// <summary>
        /// Like the other navigation handlers, refuses to leave the menu while there are no
        /// players. When players exist but ads are not supported on the platform, nothing happens.
        /// </summary>
        public void OnAds()
        {
            if (Manager.PlayerService.GetPlayers().Count == 0)
            {
                playerHUD.ShowNewPlayerDialog();
                return;
            }
            else
            {
                if (Advertisement.isSupported)
                {
                    FadeToAnotherState("Ads");
                }
            }
        }

        public void OnPlayers()
        {
            if (Manager.PlayerService.GetPlayers().Count == 0)
            {
                playerHUD.ShowNewPlayerDialog();
                return;
            }
            else
            {
                Debug.Log("Players");
                FadeToAnotherState("PlayerInfo");
            }
        }

        public void OnHills()
        {
            if (Manager.PlayerService.GetPlayers().Count == 0)
            {
                playerHUD.ShowNewPlayerDialog();
                return;
            }
            else
            {
                Debug.Log("Hills");
                FadeToAnotherState("Hills");
            }
        }

        public void OnHillrecords()
        {
            if (Manager.PlayerService.GetPlayers().Count == 0)
            {
                playerHUD.ShowNewPlayerDialog();
                return;
            }
            else
            {
                Debug.Log("HillRecords");
                FadeToAnotherState("HillRecords");
            }
        }

        public void OnReplays()
        {
            if (Manager.PlayerService.GetPlayers().Count == 0)
            {
                playerHUD.ShowNewPlayerDialog();
                return;
            }
            else
            {
                Debug.Log("Replays");
                FadeToAnotherState("Replays");
            }
        }

        public void OnCredits()
        {
            if (Manager.PlayerService.GetPlayers().Count == 0)
            {
                playerHUD.ShowNewPlayerDialog();
                return;
            }
            else
            {
                Debug.Log("Credits");
                FadeToAnotherState("Credits");
            }
        }

        public void OnAchievements()
        {
            // Opens the achievements UI of whichever social platform is active.
            Social.Active.ShowAchievementsUI();
        }

        /// <summary>
        /// The social buttons only open a fixed address in the external browser; the menu state
        /// does not change.
        /// </summary>
        public void OnFacebook()
        {
            Application.OpenURL("http://www.facebook.com");
        }

        public void OnTwitter()
        {
            Application.OpenURL("http://www.twitter.com");
        }

        public void OnYoutube()
        {
            Application.OpenURL("http://www.youtube.com");
        }

        public void OnVallatec()
        {
            Application.OpenURL("http://www.developer.example");
        }

        public void ChangeLanguage()
        {
            // Switches localisation to a fixed language code.
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("fi");
        }

        /// <summary>
        /// Unlike the other navigation handlers, this one has no player check.
        /// </summary>
        public void SelectHills()
        {
            FadeToAnotherState("HillSelect");
        }

        /// <summary>
        /// After the player check, a player whose TutorialChecked setting is false goes straight
        /// into the tutorial game through LevelManager, without the fade. Otherwise the menu fades
        /// to GameMode.
        /// </summary>
        public void OnGameMode()
        {
            if (Manager.PlayerService.GetPlayers().Count == 0)
            {
                playerHUD.ShowNewPlayerDialog();
                return;
            }

            if (!(GameManager.Instance()).SettingsService.TutorialChecked)
            {
                Debug.Log("Start tutorial for the first time");
                LevelManager.Instance().StartGame(GameType.Tutorial, GameEvent.None);
            }
            else
            {
                FadeToAnotherState("GameMode");
            }
        }

        /// <summary>
        /// Does not switch state itself. It shows the overlay, gives the LoadStateOnEnter behaviour
        /// a closure that switches to gameState, and fires the Fade trigger. The switch runs when
        /// the animator invokes that behaviour's Action.
        /// </summary>
        private void FadeToAnotherState(string gameState)
        {
            // animate menu elements
            fadeToWhiteAnimator.gameObject.SetActive(true);
            LoadStateOnEnter onEnterStateBehaviour = fadeToWhiteAnimator.GetBehaviour<LoadStateOnEnter>();
            // Set before SetTrigger so the behaviour already holds the new target when the
            // animation reaches it; each call replaces the previous action.
            onEnterStateBehaviour.Action = () => { GameManager.Instance().SwitchState(gameState); return; };
            fadeToWhiteAnimator.SetTrigger("Fade");
        }
    }
}
