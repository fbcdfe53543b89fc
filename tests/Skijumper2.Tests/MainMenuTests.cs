/*
 * MenuScene drives the menu tests. Start registers the host's scene builders and loads MainMenu.
 * Restart quits and starts over on the same data folder. Screen joins the visible lines, and
 * CreatePlayer goes through the new-player dialog. MainMenuTests uses it to check a start signed
 * in and a start offline, names that the dialog rejects or accepts, and quitting with the saved
 * game brought back on the next start.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Skijumper2.Host;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Xunit;

namespace Skijumper2.Tests
{
    // The host's MainMenu scene driven as a player does, from the start.
    internal static class MenuScene
    {
        /// <summary>
        /// One frame after loading lets the scene's start code run before a test reads or clicks
        /// anything.
        /// </summary>
        public static void Start()
        {
            SceneBuilders.RegisterAll();
            PlayerLoop.LoadScene("MainMenu");
            PlayerLoop.RunFrame();
        }

        // Quits, then starts again on the same data folder.
        public static void Restart()
        {
            PlayerLoop.Quit();
            // Reset is given the current persistent data path, so the next start reads the same
            // folder.
            PlayerLoop.Reset(Application.persistentDataPath);
            // Clearing EventManager's private static instance makes Start build a new one instead
            // of keeping the quit session's.
            typeof(EventManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Start();
        }

        public static string Screen => string.Join("\n", PlayerLoop.Show());

        public static void CreatePlayer(string name)
        {
            PlayerLoop.Click("PlayerInfoButton");
            PlayerLoop.Type("DialogInput", name);
            // DialogButton2 confirms the dialog with the typed name; an empty or taken name brings
            // up a refusal instead.
            PlayerLoop.Click("DialogButton2");
        }
    }

    // The start, sign-in, the new-player dialog, the HUD and quitting.
    public class MainMenuTests
    {
        public MainMenuTests()
        {
            // Each test starts on a new data folder; MenuScene.Start is called in the tests
            // themselves, since one of them changes the host before starting.
            TestData.NewDataFolder();
        }

        [Fact]
        public void TheGameStartsToTheMainMenuSignedInOrWithOfflineUnsigned()
        {
            MenuScene.Start();
            Assert.Contains("[button] PlayButton: Play", MenuScene.Screen);
            Assert.True(GameManager.Instance().Authenticated);

            TestData.NewDataFolder();
            // Offline is a host-wide flag. The finally clears it even when an assertion fails, so
            // later tests start signed in.
            PlayerLoop.Offline = true;
            try
            {
                MenuScene.Start();
                Assert.Contains("[button] PlayButton: Play", MenuScene.Screen);
                Assert.False(GameManager.Instance().Authenticated);
            }
            finally
            {
                PlayerLoop.Offline = false;
            }
        }

        [Fact]
        public void WithNoPlayerEachMenuButtonOpensTheNewPlayerDialog()
        {
            MenuScene.Start();
            PlayerLoop.Click("InfoPanelButton");
            // With no player, each of these seven buttons opens the new-player dialog.
            // DialogButton1 declines it and leaves the main menu as it was.
            foreach (var button in new[] { "PlayButton", "HillsButton", "ReplaysButton", "HillRecordsButton", "PlayersButton", "AdsButton", "CreditsButton" })
            {
                PlayerLoop.Click(button);
                Assert.Contains("New player\nAdd a new player?", MenuScene.Screen);
                PlayerLoop.Click("DialogButton1");
                Assert.DoesNotContain("New player", MenuScene.Screen);
            }
            Assert.Contains("[button] PlayButton: Play", MenuScene.Screen);
        }

        [Fact]
        public void APlayerIsCreatedFromTheDialogAndTheHudShowsNameLevelAndCoins()
        {
            MenuScene.Start();
            Assert.Contains("Create player\n+", MenuScene.Screen);

            // An empty name is refused with the name-taken dialog, and no player is stored.
            MenuScene.CreatePlayer("");
            Assert.Contains("Name taken\nChoose another name.", MenuScene.Screen);
            PlayerLoop.Click("DialogButton1");
            Assert.Empty(GameManager.Instance().PlayerService.GetPlayers());

            MenuScene.CreatePlayer("Bob");
            // The HUD shows the name, level 1, 0 coins and a 0 / 50 progress line.
            Assert.Contains("Bob\n1\n0\n0 / 50", MenuScene.Screen);
        }

        [Fact]
        public void EscapeAsksToQuitAndQuittingSavesToTheCloudWhichTheNextStartLoads()
        {
            MenuScene.Start();
            MenuScene.CreatePlayer("Bob");
            PlayerLoop.Run(2);
            PlayerLoop.Key(KeyCode.Escape);
            Assert.Contains("Quit Skijumper2\nDo you want to quit?", MenuScene.Screen);

            PlayerLoop.Click("DialogButton2");
            Assert.True(PlayerLoop.QuitRequested);

            // A new phone: no local data, only the saved game.
            PlayerLoop.Quit();
            // With both the database and PlayerPrefs.txt deleted, the player can only reappear on
            // the HUD from the game saved to the cloud at quit.
            File.Delete(Path.Combine(Application.persistentDataPath, GameConstants.DatabaseName));
            File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
            MenuScene.Restart();
            Assert.Contains("Bob\n1\n0", MenuScene.Screen);
        }
    }
}
