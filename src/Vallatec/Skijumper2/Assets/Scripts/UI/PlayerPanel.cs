/*
 * Shows the current player's name, level, coins, unlocked hills and jump statistics, and lets the
 * player recolor nine parts of the skijumper. Awake copies the services from GameManager into
 * static fields, fills name and level once and wires each color button. OnEnable then rebuilds the
 * statistics text every time the component is enabled. A color button spawns a picker whose
 * changes go to both the button and the settings service, so the button keeps showing the stored
 * color.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;

using SmartLocalization;

using System;

using TimeSpan = System.TimeSpan;

using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    using Skijumper = Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;

    public class PlayerPanel : MonoBehaviour {
        [Header("Player")]
        public Text NameText;
        public Text ExperienceText;
        public Text CoinsText;
        public Text HillsText;

        [Header("Colors")]
        public Button SkiLeftColorButton;
        public Button SkiRightColorButton;
        public Button HelmetColorButton;
        public Button GoggleColorButton;
        public Button GogglesStringColorButton;
        public Button TorsoColorButton;
        public Button HandColorButton;
        public Button LegColorButton;
        public Button BootColorButton;

        [Header("Player statistics")]
        public Text TotalJumpsText;
        public Text PracticeJumpsText;
        public Text WorldCupJumpsText;
        public Text TelemarklandingsText;
        public Text FallenJumpsText;
        public Text BothFeetLandings;
        public Text JumpsOverKPointText;
        public Text JumpsOverHSPointText;
        public Text HillRecordsSetText;
        public Text HoursPlayedText;
        public Text CoinsEarnedText;

        [Header("General Settings")]
        public Button closeButton;
        public GameObject playerPanelObject;
        public GameObject colorPickerPanelPrefab;

        /// <summary>
        /// Static, so every PlayerPanel shares these fields. Instance caches the found component
        /// here, and each Awake overwrites the service references.
        /// </summary>
        private static PlayerPanel playerPanel;
        private static IPlayersService playerService;
        private static IPlayerStatisticsService playerStatisticsService;
        private static IHillService hillService;
        private static ISettingsService settingsService;

        /// <summary>
        /// Each click creates a new picker and replaces this reference, so it holds only the latest
        /// one.
        /// </summary>
        private GameObject colorPickerPanel;


        /// <summary>
        /// Unity runs Awake before OnEnable on an active object, so the services are set before
        /// OnEnable reads them. GameManager must already provide them, because the current player
        /// is dereferenced right away.
        /// </summary>
        private void Awake() {
            playerService = GameManager.Instance().PlayerService;
            playerStatisticsService = GameManager.Instance().PlayerStatisticsService;
            hillService = GameManager.Instance().HillService;
            settingsService = GameManager.Instance().SettingsService;

            NameText.text = playerService.CurrentPlayer.Name;
            ExperienceText.text = playerService.CurrentPlayer.ExperienceLevel.ToString();

            // The nine calls match the nine parts handled by both switches below. Each call binds
            // its button to one part.
            InitializeSingleButton(SkiLeftColorButton, Skijumper.SkijumperColor.SkiLeft);
            InitializeSingleButton(SkiRightColorButton, Skijumper.SkijumperColor.SkiRight);
            InitializeSingleButton(HelmetColorButton, Skijumper.SkijumperColor.Helmet);
            InitializeSingleButton(GoggleColorButton, Skijumper.SkijumperColor.Goggles);
            InitializeSingleButton(GogglesStringColorButton, Skijumper.SkijumperColor.GogglesString);
            InitializeSingleButton(TorsoColorButton, Skijumper.SkijumperColor.Torso);
            InitializeSingleButton(HandColorButton, Skijumper.SkijumperColor.Hand);
            InitializeSingleButton(LegColorButton, Skijumper.SkijumperColor.Leg);
            InitializeSingleButton(BootColorButton, Skijumper.SkijumperColor.Boot);
        }


        /// <summary>
        /// When the service returns null for the current player, no text is touched, coins and
        /// hills included, and the labels keep their previous values.
        /// </summary>
        private void OnEnable() {
            PlayerStatistics playerStatistics = playerStatisticsService.GetPlayerStatistics(playerService.CurrentPlayer.Id);

            if (playerStatistics != null) {
                // The localized text is used as a composite format string, so its placeholders
                // receive the values passed after it.
                CoinsText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_Coins"), playerService.CurrentPlayer.Coins);
                // Takes two arguments: the unlocked count first, then the total hill count, e.g. 4
                // and 12.
                HillsText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_HillsUnlocker"), hillService.UnlockedHillsCount, hillService.GetHills().Count);
                TotalJumpsText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_TotalJumps"), playerStatistics.TotalJumps);
                PracticeJumpsText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_PracticeJumps"), playerStatistics.PracticeJumps);
                WorldCupJumpsText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_CupJumps"), playerStatistics.CupJumps);
                TelemarklandingsText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_TelemarkLandings"), playerStatistics.TelemarkLandings);
                // Both-feet landings are derived, not stored: total minus fallen minus telemark.
                // For example, 20 total, 3 fallen and 5 telemark gives 12.
                BothFeetLandings.text = string.Format(LanguageManager.Instance.GetTextValue("Player_BothFeetLandings"), playerStatistics.TotalJumps - playerStatistics.FallenJumps - playerStatistics.TelemarkLandings);
                FallenJumpsText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_FallenJumps"), playerStatistics.FallenJumps);
                JumpsOverKPointText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_JumpsOverKPoint"), playerStatistics.OverKPoint);
                JumpsOverHSPointText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_JumpsOverHSPoint"), playerStatistics.OverHSPoint);
                HillRecordsSetText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_HillRecordsSet"), playerStatistics.HillRecordsSet);
                // Stored time is in seconds and is shown as whole minutes, so 5460 seconds prints
                // as "91". No hours conversion happens here.
                HoursPlayedText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_TimePlayed"), TimeSpan.FromSeconds(playerStatistics.PlayedTime).TotalMinutes.ToString("F0"));
                CoinsEarnedText.text = string.Format(LanguageManager.Instance.GetTextValue("Player_CoinsEarned"), playerStatistics.TotalEarnedCoins);
            }
        }


        /// <summary>
        /// The lambda captures this button and part, so each button opens a picker for its own
        /// part.
        /// </summary>
        private void InitializeSingleButton(Button button, Skijumper.SkijumperColor color) {
            Color currentColor = GetSkijumperCurrentColor(color);

            button.image.color = currentColor;
            // ColorBlock is a struct, so it must be copied, changed and assigned back. Setting
            // button.colors.normalColor directly would not compile.
            ColorBlock colorBlock = button.colors;
            colorBlock.normalColor = currentColor;
            button.colors = colorBlock;

            // Set onClick event to change color
            button.onClick.AddListener(() => { ShowColorPickerPanel(button, color); });
        }


        /// <summary>
        /// Called when color picker value changed
        /// </summary>
        private void SkijumperColorChanged(Skijumper.SkijumperColor sjColor, Color color) {
            // Any part outside the nine listed throws. A new enum member needs a case here and in
            // GetSkijumperCurrentColor, or the button and the stored setting disagree.
            switch (sjColor) {
                case Skijumper.SkijumperColor.Boot:
                    settingsService.Boot = color;
                    break;
                case Skijumper.SkijumperColor.Goggles:
                    settingsService.Goggles = color;
                    break;
                case Skijumper.SkijumperColor.GogglesString:
                    settingsService.GogglesString = color;
                    break;
                case Skijumper.SkijumperColor.Hand:
                    settingsService.Hand = color;
                    break;
                case Skijumper.SkijumperColor.Helmet:
                    settingsService.Helmet = color;
                    break;
                case Skijumper.SkijumperColor.Leg:
                    settingsService.Leg = color;
                    break;
                case Skijumper.SkijumperColor.SkiLeft:
                    settingsService.SkiLeft = color;
                    break;
                case Skijumper.SkijumperColor.SkiRight:
                    settingsService.SkiRight = color;
                    break;
                case Skijumper.SkijumperColor.Torso:
                    settingsService.Torso = color;
                    break;
                default:
                    throw new Exception("Unknown skijumper color");
            }
        }


        private Color GetSkijumperCurrentColor(Skijumper.SkijumperColor color) {
            switch (color) {
                case Skijumper.SkijumperColor.Boot:
                    return settingsService.Boot;
                case Skijumper.SkijumperColor.Goggles:
                    return settingsService.Goggles;
                case Skijumper.SkijumperColor.GogglesString:
                    return settingsService.GogglesString;
                case Skijumper.SkijumperColor.Hand:
                    return settingsService.Hand;
                case Skijumper.SkijumperColor.Helmet:
                    return settingsService.Helmet;
                case Skijumper.SkijumperColor.Leg:
                    return settingsService.Leg;
                case Skijumper.SkijumperColor.SkiLeft:
                    return settingsService.SkiLeft;
                case Skijumper.SkijumperColor.SkiRight:
                    return settingsService.SkiRight;
                case Skijumper.SkijumperColor.Torso:
                    return settingsService.Torso;
                default:
                    throw new Exception("Unknown skijumper color");
            }
        }


        private void ShowColorPickerPanel(Button button, Skijumper.SkijumperColor skijumperColor) {
            // The anchors are stretched to (0,0)-(1,1) with zero offset, so the picker fills
            // whatever parent it gets.
            colorPickerPanel = Instantiate(colorPickerPanelPrefab, transform.position, Quaternion.identity) as GameObject;

            RectTransform colorPickerRectTransform = colorPickerPanel.GetComponent<RectTransform>();
            colorPickerRectTransform.anchorMax = new Vector2(1, 1);
            colorPickerRectTransform.anchorMin = new Vector2(0, 0);
            colorPickerRectTransform.anchoredPosition = Vector2.zero;

            // Passing false keeps the stretched anchors relative to the new parent. An active
            // object named ContentPanel must exist, otherwise Find returns null and the transform
            // access throws.
            colorPickerPanel.transform.SetParent(GameObject.Find("ContentPanel").transform, false);

            var colorPicker = colorPickerPanel.GetComponentInChildren<ColorPicker>();
            colorPicker.CurrentColor = button.image.color;

            // This fires on every change, not only on confirm, so the button tint and the stored
            // setting follow the picker live.
            colorPicker.onValueChanged.AddListener(delegate (Color color) {
                button.image.color = color;
                ColorBlock colorBlock = button.colors;
                colorBlock.normalColor = color;
                button.colors = colorBlock;

                SkijumperColorChanged(skijumperColor, color);
            });

            colorPickerPanel.SetActive(true);
        }


        /// <summary>
        /// Unity's overloaded null check also skips a picker that has already been destroyed.
        /// </summary>
        public void DestroyColorPicker() {
            if (colorPickerPanel != null) {
                Destroy(colorPickerPanel);
            }
        }


        /// <summary>
        /// Lazily finds an active PlayerPanel and caches it. A destroyed cached component tests
        /// false, which triggers a new search. If none is found, an error is logged and null is
        /// returned.
        /// </summary>
        public static PlayerPanel Instance() {
            if (!playerPanel) {
                playerPanel = FindObjectOfType(typeof(PlayerPanel)) as PlayerPanel;

                if (!playerPanel) {
                    Debug.LogError("There needs to be one active PlayerPanel script on a GameObject in your scene");
                }
            }

            return playerPanel;
        }


        public void Show() {
            playerPanelObject.SetActive(true);
            // Clearing listeners first keeps repeated Show calls from stacking several ClosePanel
            // handlers.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(ClosePanel);
            closeButton.gameObject.SetActive(true);
        }


        /// <summary>
        /// Only the panel object is hidden. The close button stays active and any open picker is
        /// left in place.
        /// </summary>
        private void ClosePanel() {
            Debug.Log("Close panel");
            playerPanelObject.SetActive(false);
        }
    }
}
