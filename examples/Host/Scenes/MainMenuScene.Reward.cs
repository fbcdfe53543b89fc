using Vallatec.Skijumper2.Assets.Scripts.GameObjects;
using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // RewardButton pays the reward; the screen starts hidden, so the button wakes when a player has one.
        private static void BuildReward()
        {
            var reward = State<RewardState>("Reward", out var canvas);
            Text("RewardTitle", canvas, "Reward");
            reward.rewardButton = Button("RewardButton", canvas, "").gameObject.AddComponent<ButtonReward>();
            reward.rewardButton.RewardCoin = Node("RewardCoin", canvas).AddComponent<RewardCoin>();
            reward.rewardButton.RewardCoin.gameObject.SetActive(false);
            Fill(reward.rewardButton);
            canvas.gameObject.SetActive(false);
        }
    }
}
