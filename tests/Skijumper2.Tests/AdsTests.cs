/*
 * Each test drives the Ads screen through PlayerLoop clicks and frames, then reads the rendered
 * screen text and the current player's coin count to check the coins an ad pays, the doubled top
 * reward, the ad button's cooldown, and that a reward screen ignores rewards once its scene has
 * been replaced. The constructor sets up the same starting point for every test: a new data
 * folder, a new player, and the Ads screen opened.
 */
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using Xunit;

namespace Skijumper2.Tests
{
    // An ad from the Ads screen, the reward it leads to, and the ad's cooldown.
    public class AdsTests
    {
        /// <summary>
        /// xUnit runs this constructor before every test, so no test sees the coins or cooldown
        /// left by another.
        /// </summary>
        public AdsTests()
        {
            TestData.NewDataFolder();
            MenuScene.Start();
            MenuScene.CreatePlayer("Bob");
            PlayerLoop.Click("AdsButton");
            PlayerLoop.Run(1);
        }

        private static int Coins => GameManager.Instance().PlayerService.CurrentPlayer.Coins;

        [Fact]
        public void AnAdEarnsCoinsShownInTheHudThenTheAdButtonCountsDownItsCooldown()
        {
            Assert.Contains("[button] AdButton: Reward ready", MenuScene.Screen);
            // Shortens the ad's cooldown to 4 seconds so that the Thread.Sleep(4000) further down
            // can outlast it.
            Object.FindObjectOfType<ButtonAdTimer>().TimeSeconds = 4;
            Assert.True(PlayerLoop.Click("AdButton"));
            Assert.Contains("Reward\n[button] RewardButton", MenuScene.Screen);

            PlayerLoop.Click("RewardButton");
            int coins = int.Parse(Regex.Match(MenuScene.Screen, @"RewardButton: .*You got (\d+) coins! \(disabled\)").Groups[1].Value);
            // Any ordinary reward from 10 to 100 coins passes, and so does the doubled jackpot of
            // 200; the value is passed as the failure message so a wrong amount shows up.
            Assert.True(coins >= 10 && coins <= 100 || coins == 200, coins.ToString());
            Assert.Equal(coins, Coins);

            PlayerLoop.Run(5);
            // The HUD is checked only after five more seconds of play, and its coin line must
            // equal the amount the reward screen reported.
            Assert.Contains("Bob\n1\n" + coins + "\n", MenuScene.Screen);

            PlayerLoop.Click("AdsButton");
            PlayerLoop.Run(1);
            // A reading from 00:00 to 00:03 means the 4-second countdown has started; while it
            // runs the button is disabled, so the click below returns false and no reward screen
            // opens.
            Assert.Matches(@"\[button\] AdButton: 00:0[0-3] \(disabled\)", MenuScene.Screen);
            Assert.False(PlayerLoop.Click("AdButton"));
            Assert.DoesNotContain("RewardButton", MenuScene.Screen);

            // The wait is real time rather than PlayerLoop.Run time; one frame afterwards lets the
            // button redraw as ready.
            Thread.Sleep(4000);
            PlayerLoop.RunFrame();
            Assert.Contains("[button] AdButton: Reward ready", MenuScene.Screen);
        }

        [Fact]
        public void TheTopRewardIsAJackpotPaidTwice()
        {
            PlayerLoop.Click("AdButton");
            // Level 1: the jackpot is 1 x RewardMaxMultiplyer (100).
            Object.FindObjectOfType<ButtonReward>().Coins = 100;
            PlayerLoop.Click("RewardButton");
            Assert.Contains("Jackpot! You got 200 coins!", MenuScene.Screen);
            Assert.Equal(200, Coins);
        }

        [Fact]
        public void ARewardScreenGoneWithItsSceneNoLongerHearsRewards()
        {
            PlayerLoop.Click("AdButton");
            var button = Object.FindObjectOfType<ButtonReward>().GetComponent<Button>();
            // Loading MainMenu replaces the scene that holds the reward button. The button stays
            // interactable after the event is raised, and clicking for a reward in the first test
            // left its button disabled.
            PlayerLoop.LoadScene("MainMenu");

            EventManager.Instance.Raise(new RewardReceivedEvent(GameManager.Instance().PlayerService.CurrentPlayer.Id, 10));
            Assert.True(button.interactable);
        }
    }
}
