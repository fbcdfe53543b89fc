/*
 * Stores game settings as plain bools, floats and strings so they can travel inside a serialized
 * GameProgress. The constructor sets four display flags to true and copies every other value from
 * SettingsService, storing colour values as their ToString text. GameProgress.Save reads them back
 * and converts the colour strings with StrToColor. Constructing one needs
 * GameManager.Instance().SettingsService to be available.
 */
using System;
using Vallatec.Skijumper2.Assets.Scripts.Entities;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    [Serializable]
    public class GameProgressSettings
    {
        public GameProgressSettings()
        {
            // These four flags start as true whatever SettingsService currently holds, unlike the
            // values copied below.
            WarmUpRound = true;
            ShowHillPreview = true;
            ShowPreviousJump = true;
            ShowWorldRecord = true;
            Volume = GameManager.Instance().SettingsService.Volume;
            // Each colour is kept as text, which Save later converts back with StrToColor.
            SkiLeft = GameManager.Instance().SettingsService.SkiLeft.ToString();
            SkiRight = GameManager.Instance().SettingsService.SkiRight.ToString();
            Helmet = GameManager.Instance().SettingsService.Helmet.ToString();
            Goggles = GameManager.Instance().SettingsService.Goggles.ToString();
            GogglesString = GameManager.Instance().SettingsService.GogglesString.ToString();
            Torso = GameManager.Instance().SettingsService.Torso.ToString();
            Hand = GameManager.Instance().SettingsService.Hand.ToString();
            Leg = GameManager.Instance().SettingsService.Leg.ToString();
            Boot = GameManager.Instance().SettingsService.Boot.ToString();
            MinimumSwipeDistance = GameManager.Instance().SettingsService.MinimumSwipeDistance;
            MaxSwipeTime = GameManager.Instance().SettingsService.MaxSwipeTime;
            PerspectiveZoomSpeed = GameManager.Instance().SettingsService.PerspectiveZoomSpeed;
            OrthographicZoomSpeed = GameManager.Instance().SettingsService.OrthographicZoomSpeed;
            TutorialChecked = GameManager.Instance().SettingsService.TutorialChecked;


        }
        /// <summary>
        /// BinaryFormatter stores the compiler backing fields of these properties by name. Renaming
        /// a property means bytes written before no longer match its field.
        /// </summary>
        public bool WarmUpRound { get; set; }
        public bool ShowHillPreview { get; set; }
        public bool ShowPreviousJump { get; set; }
        public bool ShowWorldRecord { get; set; }
        public float Volume { get; set; }
        public string SkiLeft { get; set; }
        public string SkiRight { get; set; }
        public string Helmet { get; set; }
        public string Goggles { get; set; }
        public string GogglesString { get; set; }
        public string Torso { get; set; }
        public string Hand { get; set; }
        public string Leg { get; set; }
        public string Boot { get; set; }
        public float MinimumSwipeDistance { get; set; }
        public float MaxSwipeTime { get; set; }
        public float PerspectiveZoomSpeed { get; set; }
        public float OrthographicZoomSpeed { get; set; }
        public bool TutorialChecked { get; set; }
    }
}
