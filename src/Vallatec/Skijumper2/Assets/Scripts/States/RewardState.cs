using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    /// <summary>
    /// The reward after a finished ad: the button holds from level x RewardMinMultiplyer up to the
    /// jackpot, level x RewardMaxMultiplyer, coins. The button returns to the main menu.
    /// </summary>
    public class RewardState : AbstractState
    {
        public Canvas canvas;
        public ButtonReward rewardButton;

        public override void Enter(AbstractState from)
        {
            canvas.gameObject.SetActive(true);
            // A new reward: the last claim left the button disabled and its text shown.
            rewardButton.GetComponent<Button>().interactable = true;
            rewardButton.GetComponentInChildren<Text>().text = string.Empty;
            int level = Manager.PlayerService.CurrentPlayer.ExperienceLevel;
            rewardButton.Coins = Random.Range(level * GameConstants.RewardMinMultiplyer, level * GameConstants.RewardMaxMultiplyer + 1);
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            return GameStates.Reward;
        }

        public override void Tick()
        {
        }
    }
}
