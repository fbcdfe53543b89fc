/*
 * Builds small object trees with PlayerLoop.Build, then advances time, clicks or runs host
 * commands. Each test checks what the game's UI scripts did to colours, sprites, sibling order,
 * volume or cell size. The constructor resets the loop to a shared temp folder before every test.
 * Only the pause menu test also makes a fresh data folder, because it goes through GameManager.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using Xunit;

namespace Skijumper2.Tests
{
    // The game's UI scripts running on the engine stand-in.
    public class UiScriptsTests
    {
        public UiScriptsTests()
        {
            PlayerLoop.Reset(Path.Combine(Path.GetTempPath(), "Skijumper2.Tests"));
        }

        [Fact]
        public void ButtonFlashKeepsFlashingWhileTheGameIsPausedAndRestoresItsColourWhenHidden()
        {
            GameObject button = null;
            PlayerLoop.Build(() =>
            {
                button = new GameObject("Button");
                button.AddComponent<Image>().color = Color.white;
                var flash = button.AddComponent<ButtonFlash>();
                flash.FlashColor = Color.red;
            });
            // With a time scale of 0, game time stands still, so the red colour after 0.55 seconds
            // shows the flash advances while paused.
            Time.timeScale = 0;

            PlayerLoop.Run(0.55f);
            Assert.Equal(Color.red, button.GetComponent<Image>().color);

            button.SetActive(false);
            // Deactivating puts back the white the image had before flashing, at once.
            Assert.Equal(Color.white, button.GetComponent<Image>().color);
        }

        [Fact]
        public void ImageColorRotatorGivesTheImageANewColourWithinThreeSeconds()
        {
            Image image = null;
            PlayerLoop.Build(() =>
            {
                image = new GameObject("Logo").AddComponent<Image>();
                image.color = Color.white;
                image.gameObject.AddComponent<ImageColorRotator>();
            });

            // Just past the three seconds the test name allows.
            PlayerLoop.Run(3.1f);
            Assert.NotEqual(Color.white, image.color);
        }

        [Fact]
        public void ClickingATabButtonBringsItsPageToTheFront()
        {
            PlayerLoop.Build(() =>
            {
                var tabs = new List<GameObject>();
                foreach (var name in new[] { "Records", "Stats" })
                {
                    var tab = new GameObject(name + "Tab");
                    new GameObject(name + "Button", typeof(Button)).transform.SetParent(tab.transform, false);
                    new GameObject(name + "Page").transform.SetParent(tab.transform, false);
                    tabs.Add(tab);
                }
                var control = new GameObject("Tabs");
                // The control is added while inactive so that Tabs is already set when it
                // activates.
                control.SetActive(false);
                control.AddComponent<TabControl>().Tabs = tabs;
                control.SetActive(true);
            });
            var panel = GameObject.Find("RecordsPage").transform.parent;
            // StatsPage is expected as the last child of RecordsPage's parent, so activation
            // gathers the pages under one parent, with the last child in front.
            Assert.Equal("StatsPage", panel.GetChild(panel.childCount - 1).name);

            Assert.True(PlayerLoop.Click("RecordsButton"));

            Assert.Equal("RecordsPage", panel.GetChild(panel.childCount - 1).name);
        }

        [Fact]
        public void ButtonImageSwapsItsSpriteOnEachClickTypedToTheHost()
        {
            Sprite on = new Sprite(), off = new Sprite();
            Image image = null;
            PlayerLoop.Build(() =>
            {
                var sound = new GameObject("Sound");
                image = sound.AddComponent<Image>();
                var button = sound.AddComponent<ButtonImage>();
                button.OnImage = on;
                button.OffImage = off;
            });
            Assert.Same(on, image.sprite);

            // The host's text command path; TextWriter.Null discards its output.
            Skijumper2.Host.Commands.Execute("click Sound", TextWriter.Null);
            Assert.Same(off, image.sprite);

            Skijumper2.Host.Commands.Execute("click Sound", TextWriter.Null);
            Assert.Same(on, image.sprite);
        }

        [Fact]
        public void APauseMenuStartedMutedShowsTheMuteImageAndItsButtonUnmutes()
        {
            TestData.NewDataFolder();
            // The volume is muted before the menu exists while the slider below is set to 1, so
            // the mute image must follow the volume.
            GameManager.Instance().Volume = 0;
            Sprite on = new Sprite(), off = new Sprite();
            Image image = null;
            PlayerLoop.Build(() =>
            {
                var menu = new GameObject("PauseMenu").AddComponent<PauseMenu>();
                menu.volumeSlider = new GameObject("VolumeSlider").AddComponent<Slider>();
                menu.volumeSlider.value = 1;
                menu.volumeText = new GameObject("VolumeText").AddComponent<Text>();
                var mute = new GameObject("MuteButton");
                image = mute.AddComponent<Image>();
                var toggle = mute.AddComponent<ButtonImage>();
                toggle.OnImage = on;
                toggle.OffImage = off;
                // No Button is added here; the test relies on one being present with ButtonImage.
                menu.muteButton = mute.GetComponent<Button>();
            });
            PlayerLoop.RunFrame();
            // The first frame runs the menu's setup, which must log no errors.
            Assert.Empty(PlayerLoop.Errors);
            Assert.Same(off, image.sprite);

            PlayerLoop.Click("MuteButton");
            Assert.True(GameManager.Instance().Volume > 0);
            Assert.Same(on, image.sprite);
        }

        [Fact]
        public void GridDynamicLayoutGroupSplitsItsRectIntoSquareCells()
        {
            GameObject grid = null;
            PlayerLoop.Build(() =>
            {
                grid = new GameObject("Grid");
                grid.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
                grid.AddComponent<GridLayoutGroup>().padding = new RectOffset(10, 10, 0, 0);
                var layout = grid.AddComponent<GridDynamicLayoutGroup>();
                layout.column = 2;
                layout.row = 1;
                layout.KeepAspectRatio = true;
            });

            // 400 wide minus 10 + 10 padding leaves 380, and 2 columns give 190 each. One row of
            // 300 would be 300 high, but KeepAspectRatio squares the cell to 190.
            Assert.Equal(new Vector2(190, 190), grid.GetComponent<GridLayoutGroup>().cellSize);
        }
    }
}
