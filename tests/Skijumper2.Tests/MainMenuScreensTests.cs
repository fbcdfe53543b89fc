/*
 * Checks the main menu's panels by the text they show. The constructor gives each test a new data
 * folder and a loaded MainMenu scene. The tests click and type into controls by name, then read
 * MenuScene.Screen, the visible lines joined by newlines. MenuScene.Restart quits and starts again
 * on the same folder, so whatever a test reads after it is what the game stored. Deleting the
 * database file before a restart leaves only the saved game to load from.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Xunit;

namespace Skijumper2.Tests
{
    // The main menu's own screens, through the host's MainMenu scene.
    public class MainMenuScreensTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each one starts on its own data folder with
        /// the menu already running.
        /// </summary>
        public MainMenuScreensTests()
        {
            TestData.NewDataFolder();
            MenuScene.Start();
        }

        [Fact]
        public void HillsAreListedAndALockedHillIsBoughtWithEnoughCoinsOnly()
        {
            // 600 coins cover Ruka's price of 500 but not Planica's 2000.
            MenuScene.CreatePlayer("Bob");
            GameManager.Instance().PlayerService.AddCoins(600);
            PlayerLoop.Click("HillsButton");
            // Nine hill buttons are counted. The back button is left out, since its name also
            // starts with "Hill".
            Assert.Equal(9, PlayerLoop.Show().Count(l => l.StartsWith("[button] Hill") && l != "[button] HillsBackButton: Back"));
            // The newline right after K40 shows that an unlocked hill's line carries no price and
            // no Locked.
            Assert.Contains("[button] HillPaimio: Paimio K40\n", MenuScene.Screen);
            Assert.Contains("[button] HillRuka: Ruka K120 500 Locked", MenuScene.Screen);

            PlayerLoop.Click("HillPlanica");
            // Too few coins brings up only an information dialog, and DialogButton1 closes it.
            Assert.Contains("Unlock hill\nYou don't have enough coins to unlock Planica.", MenuScene.Screen);
            PlayerLoop.Click("DialogButton1");
            PlayerLoop.Click("HillRuka");
            Assert.Contains("Unlock Ruka for 500 coins?", MenuScene.Screen);
            // Confirming the unlock takes 500 of the 600 coins, leaving 100. Unlocking the same
            // hill again returns false.
            PlayerLoop.Click("DialogButton2");
            Assert.Contains("[button] HillRuka: Ruka K120\n", MenuScene.Screen);
            Assert.Equal(100, GameManager.Instance().PlayerService.CurrentPlayer.Coins);
            Assert.False(GameManager.Instance().HillService.UnlockHill(GameManager.Instance().HillService.GetHill("Ruka").Id));
            string[] achievements = null;
            Social.LoadAchievements(a => achievements = a.Select(x => x.id).ToArray());
            // Unlocking the hill reports this achievement.
            Assert.Contains("ACHIEVEMENT_ID_1", achievements);

            MenuScene.Restart();
            Assert.Equal(100, GameManager.Instance().PlayerService.CurrentPlayer.Coins);
            // Two hills are unlocked: Paimio from the start, plus Ruka.
            Assert.Equal(2, GameManager.Instance().HillService.UnlockedHillsCount);
            PlayerLoop.Click("HillsButton");
            Assert.Contains("[button] HillRuka: Ruka K120\n", MenuScene.Screen);
            Assert.Contains("[button] HillPlanica: Planica K200 2000 Locked", MenuScene.Screen);

            // The saved game holds the unlock too.
            PlayerLoop.Quit();
            // With the local database gone, the unlock can only come from the game saved at quit.
            File.Delete(Path.Combine(Application.persistentDataPath, GameConstants.DatabaseName));
            MenuScene.Restart();
            Assert.True(GameManager.Instance().HillService.GetHill("Ruka").Unlocked);
        }

        [Fact]
        public void SettingsAreKeptAcrossARestartAndFinnishIsShownWhenChosen()
        {
            PlayerLoop.Click("SettingsButton");
            PlayerLoop.Type("VolumeSlider", "0.8");
            PlayerLoop.Click("WarmupRoundToggle");
            PlayerLoop.Click("ShowPreviousJumpToggle");
            PlayerLoop.Click("ShowWorldRecordToggle");
            PlayerLoop.Type("MinDistanceSlider", "100");
            PlayerLoop.Type("MaxTimeSlider", "200");
            // The dropdown takes the language's own name, and the menu texts switch at once.
            PlayerLoop.Type("LanguageDropdown", "Suomi");
            Assert.Contains("Luo pelaaja", MenuScene.Screen);

            MenuScene.Restart();
            // The stored volume is applied to AudioListener as the game starts, before any
            // settings screen is opened.
            Assert.Equal(0.8f, AudioListener.volume);
            PlayerLoop.Click("SettingsButton");
            // After the restart, every control shows the value it was set to before.
            Assert.Contains("[dropdown] LanguageDropdown: Suomi\n[toggle] WarmupRoundToggle: on\n[toggle] ShowPreviousJumpToggle: on\n"
                + "[toggle] ShowWorldRecordToggle: on\n[slider] VolumeSlider: 0.8\n[slider] MinDistanceSlider: 100\n[slider] MaxTimeSlider: 200", MenuScene.Screen);
            Assert.Contains("Luo pelaaja", MenuScene.Screen);

            // Mute, unmute back to the volume from before, mute again.
            PlayerLoop.Click("MuteButton");
            Assert.Equal(0, AudioListener.volume);
            PlayerLoop.Click("MuteButton");
            Assert.Equal(0.8f, AudioListener.volume);
            PlayerLoop.Click("MuteButton");
            Assert.Equal(0, AudioListener.volume);
            // Muting stores 0 as the volume setting, so after a restart the slider reads 0, not
            // the 0.8 that unmuting returned to.
            MenuScene.Restart();
            PlayerLoop.Click("SettingsButton");
            Assert.Contains("[slider] VolumeSlider: 0\n", MenuScene.Screen);
            PlayerLoop.Type("LanguageDropdown", "English");
        }

        [Fact]
        public void TheResetClearsSettingsAndPlayersAndTheHillsAreThereAfterIt()
        {
            MenuScene.CreatePlayer("Bob");
            PlayerLoop.Click("SettingsButton");
            PlayerLoop.Click("WarmupRoundToggle");
            // Reset clears the settings and the players. After the restart the menu offers to
            // create a player again, and warm-up is off.
            PlayerLoop.Click("ResetButton");

            MenuScene.Restart();
            Assert.Contains("Create player", MenuScene.Screen);
            Assert.False(GameManager.Instance().SettingsService.WarmUpRound);
            MenuScene.CreatePlayer("Ann");
            PlayerLoop.Click("HillsButton");
            // A new player after the reset still sees every hill, with Paimio open and Planica
            // locked.
            Assert.Contains("[button] HillPaimio: Paimio K40\n", MenuScene.Screen);
            Assert.Contains("[button] HillPlanica: Planica K200 2000 Locked", MenuScene.Screen);
        }

        [Fact]
        public void ThePlayerPanelShowsTheStatisticsAndKeepsAChosenColour()
        {
            MenuScene.CreatePlayer("Bob");
            // 180 of played time shows as 3 min on the player panel.
            GameManager.Instance().PlayerStatisticsService.UpdatePlayedTime(GameManager.Instance().PlayerService.CurrentPlayer.Id, 180);
            PlayerLoop.Click("PlayerInfoButton");
            // A new player is at level 1 with no coins and one of nine hills unlocked.
            Assert.Contains("Bob\n1\nCoins: 0\nHills unlocked: 1/9", MenuScene.Screen);
            Assert.Contains("Time played: 3 min", MenuScene.Screen);

            PlayerLoop.Click("SkiLeftColorButton");
            // Choosing Blue and pressing Done closes the picker. The colour is kept and shows on
            // the button after a restart.
            PlayerLoop.Click("Blue");
            PlayerLoop.Click("ColorPickerDone");
            Assert.DoesNotContain("ColorPickerDone", MenuScene.Screen);

            MenuScene.Restart();
            PlayerLoop.Click("PlayerInfoButton");
            Assert.Equal(Color.blue, PlayerLoop.FindVisible("SkiLeftColorButton").GetComponent<Button>().image.color);
            PlayerLoop.Click("ClosePlayerPanel");
            // Closing the player panel hides its statistics again.
            Assert.DoesNotContain("Time played", MenuScene.Screen);
        }

        [Fact]
        public void TheInfoPanelSlidesInAndOut()
        {
            Assert.DoesNotContain("CreditsButton", MenuScene.Screen);
            PlayerLoop.Click("InfoPanelButton");
            // The info panel slides: its credits button is visible 1 s after opening and gone 2 s
            // after closing.
            PlayerLoop.Run(1);
            Assert.Contains("[button] CreditsButton: Credits", MenuScene.Screen);

            PlayerLoop.Click("InfoPanelButton");
            PlayerLoop.Run(2);
            Assert.DoesNotContain("CreditsButton", MenuScene.Screen);
        }

        [Fact]
        public void CreditsAndThePlayerScreenOpenFromTheMenuAndEscapeReturns()
        {
            MenuScene.CreatePlayer("Bob");
            PlayerLoop.Click("InfoPanelButton");
            PlayerLoop.Click("CreditsButton");
            Assert.Contains("Credits\nSkijumper2\n[button] CreditsBackButton: Back", MenuScene.Screen);
            Assert.DoesNotContain("PlayButton", MenuScene.Screen);
            // Escape leaves the credits screen, and then the players panel, for the main screen
            // with its Play button.
            PlayerLoop.Key(KeyCode.Escape);
            Assert.Contains("[button] PlayButton: Play", MenuScene.Screen);

            PlayerLoop.Click("PlayersButton");
            Assert.Contains("[button] ClosePlayerPanel: Close\nBob\n1\nCoins: 0", MenuScene.Screen);
            Assert.DoesNotContain("PlayButton", MenuScene.Screen);
            PlayerLoop.Key(KeyCode.Escape);
            Assert.Contains("[button] PlayButton: Play", MenuScene.Screen);
        }

        [Fact]
        public void SocialButtonsOpenTheirUrlsAndTheAchievementsButtonShowsTheStoredOnes()
        {
            PlayerLoop.Click("InfoPanelButton");
            foreach (var button in new[] { "FacebookButton", "TwitterButton", "YoutubeButton", "VallatecButton" })
            {
                // Each social button opens its URL through the host, which keeps them in
                // OpenedUrls in click order.
                PlayerLoop.Click(button);
            }
            Assert.Equal(new[] { "http://www.facebook.com", "http://www.twitter.com", "http://www.youtube.com", "http://www.developer.example" }, PlayerLoop.OpenedUrls);

            // Progress of 100 stores the achievement, and the achievements button writes the
            // stored IDs to the console.
            Social.ReportProgress("ACHIEVEMENT_TUTORIAL_ID", 100, ok => { });
            var console = Console.Out;
            var output = new StringWriter();
            // Console output goes to a StringWriter for the click. The finally puts the old writer
            // back even if the click throws, so later tests write to the real console.
            Console.SetOut(output);
            try
            {
                PlayerLoop.Click("AchievementsButton");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("ACHIEVEMENT_TUTORIAL_ID", output.ToString());
        }
    }
}
