/*
 * Clicking shows the coin amount, doubling it when it exactly matches the jackpot level, plays a
 * coin splash, raises a RewardReceivedEvent with the player's id and coins, and returns to the
 * main menu after a delay. The button listens for that same event to disable itself, and removes
 * the listener when destroyed.
 */
using System.Collections;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.GameObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonReward : MonoBehaviour
    {
        public Image rewardImage;

        private int JackPotLevel;
        private Button button;
        private Text text;
        public RewardCoin RewardCoin;
        public float delayToTransition = 5f;


        private void Awake()
        {
            // WaitForSeconds in LoadMainMenu counts scaled time, so a timeScale left at 0 would
            // stall the return to the menu.
            Time.timeScale = 1;

            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
            button.interactable = true;

            text = GetComponentInChildren<Text>();
            text.text = string.Empty;
            // The jackpot threshold grows with the player's experience level, multiplied by
            // RewardMaxMultiplyer.
            JackPotLevel = GameManager.Instance().PlayerService.CurrentPlayer.ExperienceLevel * GameConstants.RewardMaxMultiplyer;
            EventManager.Instance.AddListener<RewardReceivedEvent>(OnRewardReceived);
        }

        public int Coins;

        public void OnButtonClick()
        {
            // Coins is a public field filled in from outside; for example JackPotLevel 30 and
            // Coins 30 gives 60 coins and the jackpot text.
            if (Coins == JackPotLevel)
            {
                Coins = Coins + JackPotLevel;
                text.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Reward_CoinsJackpot"), Coins);
            }
            else
            {
                text.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Reward_Coins"), Coins);
            }

            text.enabled = true;

            RewardCoin.SplashCoins(gameObject.transform.position);

            // Handlers of this event, including OnRewardReceived here, disable the button so the
            // reward cannot be claimed again.
            EventManager.Instance.Raise(new RewardReceivedEvent(GameManager.Instance().PlayerService.CurrentPlayer.Id, Coins));
            StartCoroutine(LoadMainMenu(delayToTransition));
        }

        /// <summary>
        /// Transition to main menu state
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        private IEnumerator LoadMainMenu(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            GameManager.Instance().SwitchState("MainMenu");
        }

        private void OnRewardReceived(RewardReceivedEvent e)
        {
            button.interactable = false;
        }

        private void OnDestroy()
        {
            EventManager.Instance.RemoveListener<RewardReceivedEvent>(OnRewardReceived);
        }
    }
}
