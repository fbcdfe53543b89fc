/*
 * Builds the main menu screen: a MainMenuState with its canvas, its buttons, a player HUD on a
 * nested canvas, and two sliding panels (settings on the left, info links on the right).
 * BuildMainMenu calls BuildPlayerHud and BuildSettingsPanel, and each adds its objects under the
 * canvas it is given. Anchors and Range are helpers: Anchors sets a panel's horizontal anchor
 * span, and Range sets a slider's limits. Buttons kept in state fields get no click handler here,
 * while the others are wired straight to state methods.
 */
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // The main menu with the player HUD, the settings panel (left) and the info panel (right), which slide in.
        private static void BuildMainMenu()
        {
            var menu = State<MainMenuState>("MainMenu", out var canvas);
            menu.InfoText = Text("InfoText", canvas);
            // These buttons are stored on the state only as GameObjects and get no listener here.
            menu.playButton = Button("PlayButton", canvas, "Play").gameObject;
            menu.hillButton = Button("HillsButton", canvas, "Hills").gameObject;
            menu.replayButton = Button("ReplaysButton", canvas, "Replays").gameObject;
            menu.hillrecordsButton = Button("HillRecordsButton", canvas, "Hill records").gameObject;
            menu.infoButton = Button("AchievementsButton", canvas, "Achievements").gameObject;
            // These are wired to MainMenuState methods and are not kept in fields.
            Button("PlayersButton", canvas, "Players", menu.OnPlayers);
            Button("SelectHillsButton", canvas, "Select hills", menu.SelectHills);
            Button("AdsButton", canvas, "Ads", menu.OnAds);
            Button("FinnishButton", canvas, "Suomi", menu.ChangeLanguage);
            menu.playerHUD = BuildPlayerHud(canvas);
            BuildSettingsPanel(canvas);

            var info = Node("Info", canvas).AddComponent<InfoMenuPanel>();
            Button("InfoPanelButton", info.transform, "Info", info.ShowHidePanel);
            info.infoMenuPanel = Panel("InfoPanel", info.transform);
            // Min x is the right edge (1) and max x is slideInitialValue, so the panel's span
            // starts at the right edge; InfoMenuPanel slides it from there.
            Anchors(info.infoMenuPanel, 1, info.slideInitialValue);
            var links = info.infoMenuPanel.transform;
            Button("CreditsButton", links, "Credits", menu.OnCredits);
            menu.facebookButton = Button("FacebookButton", links, "Facebook").gameObject;
            menu.twitterButton = Button("TwitterButton", links, "Twitter").gameObject;
            menu.youtubeButton = Button("YoutubeButton", links, "YouTube").gameObject;
            menu.vallatecButton = Button("VallatecButton", links, "Vallatec").gameObject;

            menu.fadeToWhiteAnimator = Fade("FadeToWhite", canvas);
        }

        // The HUD has its own canvas inside the menu's; the player panel it opens sits beside it.
        private static PlayerHUD BuildPlayerHud(Transform parent)
        {
            // The HUD's player panel is parented to this canvas, so it sits beside the HUD rather
            // than inside it.
            var hudCanvas = Canvas("PlayerHUDCanvas", parent).transform;
            var hud = Node("PlayerHUD", hudCanvas).AddComponent<PlayerHUD>();
            hud.PlayerName = Text("PlayerName", hud.transform);
            hud.Level = Text("Level", hud.transform);
            hud.Coins = Text("Coins", hud.transform);
            hud.Points = Text("Points", hud.transform);
            hud.PlayerInfoButton = Button("PlayerInfoButton", hud.transform, "Player");
            hud.modalPanel = Dialog;
            hud.playerInfo = BuildPlayerPanel("PlayerPanel", hudCanvas).gameObject;
            // Fill runs after the explicit assignments, so it only creates the HUD's public UI
            // fields that are still null.
            Fill(hud);
            return hud;
        }

        // Settings slide in from the left; PauseMenu drives the volume slider and the mute button.
        private static void BuildSettingsPanel(Transform parent)
        {
            var root = Node("Settings", parent);
            var settings = root.AddComponent<SettingsMenuPanel>();
            Button("SettingsButton", root.transform, "Settings", settings.ShowHidePanel);
            settings.settingsMenuPanel = Panel("SettingsPanel", root.transform);
            // The span runs from -slideInitialValue to the left edge, so the panel starts off
            // screen; for example, a value of 0.4 anchors it from -0.4 to 0.
            Anchors(settings.settingsMenuPanel, -settings.slideInitialValue, 0);
            var panel = settings.settingsMenuPanel.transform;
            // This is assigned before Fill, so Fill leaves the dropdown as it is.
            settings.languageDrowdown = Node("LanguageDropdown", panel).AddComponent<Dropdown>();
            // Fill creates the toggles and sliders under the panel, and the listener lines below
            // depend on it; without it those fields would be null.
            Fill(settings, panel);
            // The lambdas drop the new value and call handlers that take no arguments.
            settings.warmupRoundToggle.onValueChanged.AddListener(on => settings.OnWarmupChange());
            settings.showPreviousJumpToggle.onValueChanged.AddListener(on => settings.OnShowPreviousJumpChange());
            settings.showWorldRecordToggle.onValueChanged.AddListener(on => settings.OnShowWorldRecordChange());
            // Range returns the slider, so the listener can be chained; the minimum distance runs
            // from 10 to 200 and the maximum time from 10 to 500.
            Range(settings.minDistanceSlider, 10, 200).onValueChanged.AddListener(v => settings.OnMinSwipeDistanceChange());
            Range(settings.maxTimeSlider, 10, 500).onValueChanged.AddListener(v => settings.OnMaxSwipeTimeChange());
            Button("ResetButton", panel, "Reset", settings.OnResetPlayerPrefs);

            // PauseMenu shares the settings panel's slider and text rather than getting its own,
            // so it must come after Fill has created them.
            var pause = root.AddComponent<PauseMenu>();
            pause.volumeSlider = settings.volumeSlider;
            pause.volumeText = settings.volumeText;
            // ToggleButton returns the ButtonImage, and the Button sits on the same object.
            pause.muteButton = ToggleButton("MuteButton", panel, "Mute").GetComponent<Button>();
        }

        /// <summary>
        /// Only the x anchors change; y stays 0 to 1, so the panel always spans the full height.
        /// </summary>
        private static void Anchors(GameObject panel, float minX, float maxX)
        {
            var rect = panel.GetComponent<RectTransform>();
            rect.anchorMin = new Vector2(minX, 0);
            rect.anchorMax = new Vector2(maxX, 1);
        }

        private static Slider Range(Slider slider, float min, float max)
        {
            slider.minValue = min;
            slider.maxValue = max;
            return slider;
        }
    }
}
