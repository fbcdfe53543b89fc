/*
 * Runs a tap-through coaching sequence over the ski jump scene. While enabled, it pauses game time
 * and shows a speech bubble with localized text, and each tap or click on a UI element moves it on
 * one stage. The stages are Actions in an ordered list that GoToNextStage invokes; they switch
 * tooltips, flashing control buttons and a swipe animation. The ReadyToGo stage resumes time,
 * stops click handling and starts the level. A skijumper DNS event rewinds to that stage, and
 * going past the last stage quits through LevelManager.
 */
using Vallatec.Skijumper2.Assets.Scripts.Controllers;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts {
    public class Tutorial : BaseController {
        public GameObject TooltipBar;
        public GameObject TooltipWind;
        public GameObject TooltipTrafficLight;
        public GameObject TooltipControls;
        public GameObject Coarch;
        public GameObject Bubble;
        public Button ButtonLeft;
        public Button ButtonRight;
        public Button ButtonSwipeArea;
        public GameObject AnimationPanel;
        public Animator SwipeAnimator;

        private Text bubbleText;
        /// <summary>
        /// Stages in play order. Positions in this list are what stageIndex and readyToGoIndex
        /// refer to, so reordering it shifts both.
        /// </summary>
        private List<Action> tutorialStages;
        /// <summary>
        /// Index of the stage the next GoToNextStage call will run, which is one past the stage now
        /// on screen.
        /// </summary>
        private int stageIndex = 0;
        /// <summary>
        /// Gates Update so that taps advance stages only while the coach is shown. It is cleared
        /// while the jump itself is played.
        /// </summary>
        private bool handleClicks = false;
        /// <summary>
        /// Index of ReadyToGo itself, which is 11 with the current list. It is captured when that
        /// stage runs so that a DNS can replay it.
        /// </summary>
        private int readyToGoIndex;

        /// <summary>
        /// The stage list is built and stageIndex reset only here, not in OnEnable, so disabling
        /// and re-enabling keeps the current position while the welcome text is shown again.
        /// </summary>
        private void Awake() {
            TutorialRunning = false;
            bubbleText = Bubble.GetComponentInChildren<Text>();
            stageIndex = 0;
            this.InitializeTutorialStages();
        }

        private void OnEnable() {  
            TutorialRunning = true;
            Coarch.SetActive(true);
            Bubble.SetActive(true);

            handleClicks = true;
            
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Welcome");

            // Freezes scaled game time while explanations are shown. Update and input keep
            // running, so clicks still advance stages.
            Time.timeScale = 0f;

            // Added here and removed in OnDisable, so the handler is registered only while the
            // object is enabled.
            EventManager.Instance.AddListener<SkijumperDNSEvent>(this.OnSkijumperDNS);
        }

        private void OnDisable() {
            EventManager.Instance.RemoveListener<SkijumperDNSEvent>(this.OnSkijumperDNS);
        }

        /// <summary>
        /// When the jumper does not start, the coach reappears and time pauses again. The index
        /// rewinds to readyToGoIndex, so the next tap reruns ReadyToGo and restarts the level.
        /// </summary>
        private void OnSkijumperDNS(SkijumperDNSEvent e)
        {
            Coarch.SetActive(true);
            Bubble.SetActive(true);

            Time.timeScale = 0f;

            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_SkijumperDNS");
            stageIndex = readyToGoIndex;

            TutorialRunning = true;
            handleClicks = true;
        }

        private void InitializeTutorialStages() {
            this.tutorialStages = new List<Action>() {
                ShowScoreBar,
                ShowTrafficLights,
                ShowWind,
                ShowControls,
                Takeoff,
                TakeoffHowToText,
                Flying,
                Telemark,
                BothFeet,
                Balancing,
                StartInRun,
                ReadyToGo,
                TutorialCompeleted,
                TutorialAdRewards,
                TutorialReward
            };
        }

        /// <summary>
        /// Static, so it can be read from any class without a reference. It is true while the coach
        /// is showing and false while the jump is played.
        /// </summary>
        public static bool TutorialRunning { get; set; }

        private void Update() {
            if (handleClicks) {
                // Only input over a UI element counts. With exactly one touch, that touch ending
                // advances the tutorial; otherwise, including when there are no touches, a left
                // mouse press does.
                if (BaseController.IsPointerOverUIObject()) {
                    if (Input.touchCount == 1) {
                        foreach (Touch touch in Input.touches) {
                            switch (touch.phase) {
                                case TouchPhase.Ended:
                                    this.GoToNextStage();
                                    break;
                            }
                        }
                    } else if (Input.GetMouseButtonDown(0)) {
                        this.GoToNextStage();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the stage at stageIndex and then increments the index. After the 15th and last
        /// stage has run, the next call quits the game instead of indexing past the list.
        /// </summary>
        public void GoToNextStage() {
            if (tutorialStages.Count > stageIndex) {
                tutorialStages[stageIndex].Invoke();
                stageIndex++;
            } else {
                LevelManager.Instance().QuitGame();
            }
        }

        private void ShowScoreBar() {
            TooltipBar.SetActive(true);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Scorebar");
        }

        private void ShowTrafficLights() {
            // Each tooltip stage hides the previous stage's tooltip, so running the stages in list
            // order leaves only one tooltip visible.
            TooltipBar.SetActive(false);
            TooltipTrafficLight.SetActive(true);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_TrafficLights");
        }

        private void ShowWind() {
            TooltipTrafficLight.SetActive(false);
            TooltipWind.SetActive(true);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Wind");
        }

        private void ShowControls() {
            TooltipWind.SetActive(false);
            TooltipControls.SetActive(true);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Controls");
            this.FlashButtons(true);
        }

        private void Takeoff() {
            FlashButtons(false);
            TooltipControls.SetActive(false);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Takeoff");
            FlashSwipearea(true);
        }

        private void TakeoffHowToText() {
            // The swipe area keeps flashing from Takeoff while the swipe demo panel plays; Flying
            // hides the panel again.
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_TakeoffHowTo");
            AnimationPanel.gameObject.SetActive(true);
            SwipeAnimator.Play("Swipe");
        }

        private void Flying() {
            FlashSwipearea(false);
            FlashButtons(true);
            AnimationPanel.gameObject.SetActive(false);
            Debug.Log("Tutorial: Flying");
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Flying");
        }

        private void Telemark() {
            FlashButtons(false);
            Debug.Log("Tutorial: Telemark");
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Telemark");
            FlashSwipearea(true);
        }

        private void BothFeet() {
            Debug.Log("Tutorial: Bothfeet");
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Bothfeet");
        }

        private void Balancing() {
            FlashSwipearea(false);
            FlashButtons(true);
            Debug.Log("Tutorial: Balancing");
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Balancing");

        }

        private void StartInRun() {
            FlashButtons(false);
            TooltipWind.SetActive(false);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_StartInrun");
        }

        private void ReadyToGo() {
            Coarch.SetActive(false);
            Bubble.SetActive(false);

            Time.timeScale = 1f;
            // stageIndex has not been incremented yet, so this stores ReadyToGo's own index for
            // OnSkijumperDNS to rewind to.
            this.readyToGoIndex = stageIndex;

            // From here, clicks no longer advance stages. The next stage runs only through a
            // direct call to the public GoToNextStage.
            this.handleClicks = false;
            TutorialRunning = false;
            LevelManager.Instance().LevelStart();
        }

        private void TutorialCompeleted() {
            // Turns the coach, click handling and TutorialRunning back on, but leaves time scale
            // at 1 as ReadyToGo set it.
            Coarch.SetActive(true);
            Bubble.SetActive(true);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_Complete");

            handleClicks = true;
            TutorialRunning = true;
        }

        private void TutorialAdRewards() {
            Coarch.SetActive(true);
            Bubble.SetActive(true);
            bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_AdRewards");
        }

        private void TutorialReward() {
            Coarch.SetActive(true);
            Bubble.SetActive(true);

            // The 500 reward, the achievement unlock and the flush happen only while
            // TutorialChecked is false. Setting it to true makes later runs show the
            // already-received text instead.
            if (!GameManager.Instance().SettingsService.TutorialChecked ) {
                int reward = 500;

                // The reward amount is passed as the first format argument of the localized text.
                bubbleText.text = string.Format(LanguageManager.Instance.GetTextValue("Tutorial_Reward"), reward);
                EventManager.Instance.Raise(new RewardReceivedEvent(GameManager.Instance().PlayerService.CurrentPlayer.Id, reward));
                GameManager.Instance().SettingsService.TutorialChecked = true;
                GameManager.Instance().Achievements.Unlock("ACHIEVEMENT_TUTORIAL_ID");
                GameManager.Instance().Achievements.FlushAchievements();
            } else {
                bubbleText.text = LanguageManager.Instance.GetTextValue("Tutorial_RewardAlreadyReceived");
            }
        }

        /// <summary>
        /// Flashing and interactable are inverse. While flashing, the buttons are visible but
        /// cannot be pressed; turning flashing off hides them and makes them interactable again.
        /// </summary>
        private void FlashButtons(bool flash) {
            Debug.Log("Flashbuttons " + flash.ToString());
            ButtonLeft.gameObject.SetActive(flash);
            ButtonLeft.GetComponent<ButtonFlash>().enabled = flash;
            ButtonLeft.interactable = !flash;

            ButtonRight.gameObject.SetActive(flash);
            ButtonRight.GetComponent<ButtonFlash>().enabled = flash;
            ButtonRight.interactable = !flash;
        }

        /// <summary>
        /// Same show, flash and disable pattern as FlashButtons, applied to the swipe area.
        /// </summary>
        private void FlashSwipearea(bool flash) {
            ButtonSwipeArea.gameObject.SetActive(flash);
            ButtonSwipeArea.GetComponent<ButtonFlash>().enabled = flash;
            ButtonSwipeArea.interactable = !flash;
        }
    }
}
