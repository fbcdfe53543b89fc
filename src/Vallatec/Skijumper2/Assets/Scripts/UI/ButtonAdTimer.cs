/*
 * Drives a rewarded-ad button with a cooldown. It reads the last ad time from PlayerPrefs and
 * shows an mm:ss countdown until TimeSeconds have passed, then a ready label. Clicking plays a
 * rewarded video through Unity Ads. Only a finished view stores a new time and switches the game
 * to the Reward state.
 */
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    [RequireComponent(typeof(Button))]
    public class ButtonAdTimer : MonoBehaviour {
        public Canvas AdCanvas;
        public int TimeSeconds = 10;

        private bool showButton;
        private Button button;
        private Text timerText;
        /// <summary>
        /// Binary-encoded DateTime from ToBinary. It stays 0 when nothing is stored, which decodes
        /// to DateTime.MinValue, so the cooldown counts as already elapsed.
        /// </summary>
        private long lastShownTime;

        private void Awake() {
            button = GetComponent<Button>();
            button.onClick.AddListener(() => this.OnButtonClick());
            timerText = GetComponentInChildren<Text>();

            InitializeTimer();

            timerText.enabled = true;
            timerText.text = GetRemainingTime();
        }

        private void InitializeTimer() {
            if (PlayerPrefs.HasKey("Timer_AdShownTime")) {
                lastShownTime = Convert.ToInt64(PlayerPrefs.GetString("Timer_AdShownTime"));
            }

            if (DateTime.Now >= DateTime.FromBinary(lastShownTime).AddSeconds(TimeSeconds)) {
                showButton = true;
            } else {
                showButton = false;
                button.interactable = showButton;
            }
        }

        /// <summary>
        /// Rereads PlayerPrefs on each enable, because lastShownTime is otherwise loaded only in
        /// Awake.
        /// </summary>
        void OnEnable() {
            InitializeTimer();            
        }

        private void Update() {
            // Once the cooldown has passed, showButton becomes true and stays true. The button
            // then becomes interactable and the label switches from the countdown to the ready
            // text.
            if (DateTime.Now >= DateTime.FromBinary(lastShownTime).AddSeconds(TimeSeconds) && showButton == false) {
                showButton = true;
                Debug.Log("SHOWBUTTON: NOW: " + DateTime.Now.ToString() + " vs lastShow + TimeSeconds" + DateTime.FromBinary(lastShownTime).AddSeconds(TimeSeconds).ToString());
            } 

            if (showButton) {
                button.interactable = showButton;
                timerText.text = LanguageManager.Instance.GetTextValue("Reward_Ready");
            } else {
                timerText.text = GetRemainingTime();
            }
        }

        public void OnButtonClick() {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = OnAdShown });
        }

        /// <summary>
        /// Only a finished ad starts the cooldown and leads to the reward.
        /// </summary>
        private void OnAdShown(ShowResult result) {
            if (result == ShowResult.Finished) {
                PlayerPrefs.SetString(GameConstants.Timer_AdShownTime, DateTime.Now.ToBinary().ToString());
                GameManager.Instance().SwitchState(GameStates.Reward);
            }
        }

        private string GetRemainingTime() {
            DateTime endTime = DateTime.FromBinary(lastShownTime).AddSeconds(TimeSeconds);
            TimeSpan remaining = endTime - DateTime.Now;

            // TotalMinutes is truncated, so 125 seconds left gives 2 minutes and 5 seconds, shown
            // as 02:05.
            return string.Format("{0:D2}:{1:D2}", (int)remaining.TotalMinutes, remaining.Seconds);
        }
    }
}
