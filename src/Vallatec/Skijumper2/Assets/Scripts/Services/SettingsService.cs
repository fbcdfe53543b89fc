/*
 * Exposes the game's user settings as properties backed by Unity PlayerPrefs: language, nine body
 * and equipment colours, display toggles, volume, swipe thresholds, zoom speeds and a tutorial
 * flag. Each property pairs a value field with a read flag. The first get loads the value from its
 * PlayerPrefs key and sets the flag, and later gets return the field without touching storage.
 * Setters put the new value in the field, write it under the same key and call PlayerPrefs.Save at
 * once. Colours are stored as strings from Color.ToString and parsed back with
 * CommonHelpers.StrToColor, and booleans are stored as the integers 0 and 1.
 */
using System;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    [Serializable]
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// Volume's getter replaces this value on its first read, with the stored value or with 0.5
        /// when no key exists.
        /// </summary>
        private float volume = 1f;
        private bool volumeRead = false;

        /// <summary>
        /// The colour initialisers are fallbacks. They stay in place when reading or parsing the
        /// stored string throws, because the getters swallow the exception and still mark the value
        /// as read.
        /// </summary>
        private Color boot = Color.white;
        private bool bootRead = false;

        private Color skiLeft = Color.blue;
        private bool skileftRead = false;

        private Color skiRight = Color.red;
        private bool skiRightRead = false;

        private Color helmet = Color.cyan;
        private bool helmetRead = false;

        private Color goggles = Color.red;
        private bool gogglesRead = false;

        private Color gogglesString = Color.black;
        private bool gogglesStringRead = false;

        private Color hand = Color.magenta;
        private bool handRead = false;

        private Color leg = Color.white;
        private bool legRead = false;

        private Color torso = Color.green;
        private bool torsoRead = false;

        /// <summary>
        /// The toggles and numeric settings have no initialiser and start at false or 0; their
        /// getters overwrite them from storage on the first read.
        /// </summary>
        private bool showHillPreview;
        private bool showHillPreviewRead = false;

        private bool warmupRound;
        private bool warmupRoundRead = false;

        private bool showPreviousJump;
        private bool showPreviousJumpRead = false;

        private bool showWorldRecord;
        private bool showWordRecordRead = false;

        private float minSwipeDistance;
        private bool minSwipeDistanceRead = false;

        private bool maxSwipeTimeRead = false;
        private float maxSwipeTime;

        private bool perspectiveZoomRead = false;
        private float perspectiveZoom;

        private bool orthographicZoomRead = false;
        private float orthographicZoom;

        private bool tutorialCheckedRead = false;
        private bool tutorialChecked;

        private bool languageRead = false;
        private string language;

        /// <summary>
        /// Returns "en" when no language has been stored. The try block keeps a PlayerPrefs
        /// exception from reaching the caller; in that case the field keeps its current value,
        /// which is null before any set.
        /// </summary>
        public string Language
        {
            get
            {
                // Once the flag is set, this instance never reads PlayerPrefs again, so a value
                // written to the key elsewhere is not seen here.
                if (languageRead)
                {
                    return language;
                }

                try
                {
                    language = PlayerPrefs.GetString("Settings_Language", "en");
                }
                catch (Exception) { }

                // The flag is set even after a failed read, so the read is not retried and the
                // fallback is kept for the life of this instance.
                languageRead = true;
                return language;
            }
            set
            {
                language = value;
                languageRead = true;
                // Save runs on every assignment, so each change is written to storage at once
                // rather than batched.
                PlayerPrefs.SetString("Settings_Language", value);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Reads and writes the Settings_ColorBoot key and falls back to white when the stored
        /// string cannot be read or parsed.
        /// </summary>
        public Color Boot
        {
            get
            {
                if (bootRead)
                {
                    return boot;
                }

                try
                {
                    boot = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorBoot"));
                }
                catch (Exception) { }

                bootRead = true;
                return boot;
            }
            set
            {
                boot = value;
                bootRead = true;
                // The setter's Color.ToString output is what StrToColor must parse on the next
                // load; any change to either side has to keep the two formats matching.
                PlayerPrefs.SetString("Settings_ColorBoot", value.ToString());
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Falls back to red under Settings_ColorGoggles when the stored string cannot be read or
        /// parsed.
        /// </summary>
        public Color Goggles
        {
            get
            {
                if (gogglesRead)
                {
                    return goggles;
                }

                try
                {
                    goggles = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorGoggles"));
                }
                catch (Exception) { }

                gogglesRead = true;

                return goggles;
            }
            set
            {
                goggles = value;
                gogglesRead = true;
                PlayerPrefs.SetString("Settings_ColorGoggles", value.ToString());
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Kept separate from Goggles under its own key, so the two parts can have different
        /// colours; falls back to black.
        /// </summary>
        public Color GogglesString
        {
            get
            {
                if (gogglesStringRead)
                {
                    return gogglesString;
                }

                try
                {
                    gogglesString = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorGogglesString"));
                }
                catch (Exception) { }

                gogglesStringRead = true;

                return gogglesString;
            }
            set
            {
                gogglesString = value;
                gogglesStringRead = true;
                PlayerPrefs.SetString("Settings_ColorGogglesString", value.ToString());
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Falls back to magenta when the stored string cannot be read or parsed.
        /// </summary>
        public Color Hand
        {
            get
            {
                if (handRead)
                {
                    return hand;
                }

                try
                {
                    hand = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorHand"));
                }
                catch (Exception) { }

                handRead = true;
                return hand;
            }
            set
            {
                hand = value;
                handRead = true;
                PlayerPrefs.SetString("Settings_ColorHand", value.ToString());
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Falls back to cyan when the stored string cannot be read or parsed.
        /// </summary>
        public Color Helmet
        {
            get
            {
                if (helmetRead)
                {
                    return helmet;
                }

                try
                {
                    helmet = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorHelmet"));
                }
                catch (Exception) { }

                helmetRead = true;

                return helmet;
            }
            set
            {

                helmet = value;
                helmetRead = true;
                PlayerPrefs.SetString("Settings_ColorHelmet", value.ToString());
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Falls back to white, the same fallback as Boot.
        /// </summary>
        public Color Leg
        {
            get
            {
                if (legRead)
                {
                    return leg;
                }

                try
                {
                    leg = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorLeg"));
                }
                catch (Exception) { }

                legRead = true;
                return leg;
            }
            set
            {
                leg = value;
                legRead = true;
                PlayerPrefs.SetString("Settings_ColorLeg", value.ToString());
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Each ski has its own key; the left one falls back to blue and the right one to red.
        /// </summary>
        public Color SkiLeft
        {
            get
            {
                if (skileftRead)
                {
                    return skiLeft;
                }

                try
                {
                    skiLeft = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorSkiLeft"));
                }
                catch (Exception) { }

                skileftRead = true;

                return skiLeft;
            }
            set
            {
                skiLeft = value;
                skileftRead = true;
                PlayerPrefs.SetString("Settings_ColorSkiLeft", value.ToString());
                PlayerPrefs.Save();
            }
        }
        public Color SkiRight
        {
            get
            {
                if (skiRightRead)
                {
                    return skiRight;
                }

                try
                {
                    skiRight = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorSkiRight"));
                }
                catch (Exception) { }

                skiRightRead = true;
                return skiRight;
            }
            set
            {
                skiRight = value;
                skiRightRead = true;
                PlayerPrefs.SetString("Settings_ColorSkiRight", value.ToString());
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Falls back to green when the stored string cannot be read or parsed.
        /// </summary>
        public Color Torso
        {
            get
            {
                if (torsoRead)
                {
                    return torso;
                }

                try
                {
                    torso = CommonHelpers.StrToColor(PlayerPrefs.GetString("Settings_ColorTorso"));
                }
                catch (Exception) { }

                torsoRead = true;
                return torso;
            }
            set
            {
                torso = value;
                torsoRead = true;
                PlayerPrefs.SetString("Settings_ColorTorso", value.ToString());
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a missing key, so the setting reads as false until it
        /// has been turned on. Convert.ToBoolean treats any non-zero integer as true.
        /// </summary>
        public bool ShowPreviousJump
        {
            get
            {
                if (showPreviousJumpRead)
                {
                    return showPreviousJump;
                }

                try
                {
                    showPreviousJump = Convert.ToBoolean(PlayerPrefs.GetInt("Settings_ShowPreviousJump"));
                }
                catch (Exception) { }

                showPreviousJumpRead = true;

                return showPreviousJump;
            }
            set
            {
                showPreviousJump = value;
                showPreviousJumpRead = true;
                // Convert.ToInt32 stores true as 1 and false as 0, which the getter maps back.
                PlayerPrefs.SetInt("Settings_ShowPreviousJump", Convert.ToInt32(value));
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Same 0/1 storage as ShowPreviousJump, under Settings_ShowWorldRecord; it reads as false
        /// when the key is missing.
        /// </summary>
        public bool ShowWorldRecord
        {
            get
            {
                if (showWordRecordRead)
                {
                    return showWorldRecord;
                }

                try
                {
                    showWorldRecord = Convert.ToBoolean(PlayerPrefs.GetInt("Settings_ShowWorldRecord"));
                }
                catch (Exception) { }

                showWordRecordRead = true;
                return showWorldRecord;
            }
            set
            {
                showWorldRecord = value;
                showWordRecordRead = true;
                PlayerPrefs.SetInt("Settings_ShowWorldRecord", Convert.ToInt32(value));
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Same 0/1 storage, under Settings_ShowHillPreview; it reads as false when the key is
        /// missing.
        /// </summary>
        public bool ShowHillPreview
        {
            get
            {
                if (showHillPreviewRead)
                {
                    return showHillPreview;
                }

                try
                {
                    showHillPreview = Convert.ToBoolean(PlayerPrefs.GetInt("Settings_ShowHillPreview"));
                }
                catch (Exception) { }

                showHillPreviewRead = true;
                return showHillPreview;
            }
            set
            {
                showHillPreview = value;
                showHillPreviewRead = true;
                PlayerPrefs.SetInt("Settings_ShowHillPreview", Convert.ToInt32(value));
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// Unlike the properties above, this getter has no try block, so a PlayerPrefs exception
        /// reaches the caller and the flag stays unset.
        /// </summary>
        public bool WarmUpRound
        {
            get
            {
                if (warmupRoundRead)
                {
                    return warmupRound;
                }

                warmupRound = Convert.ToBoolean(PlayerPrefs.GetInt("Settings_WarmupRound"));
                warmupRoundRead = true;
                return warmupRound;
            }
            // The setter leaves the read flag as it is, so a first get after a set reads the key
            // and gets back the value just saved.
            set
            {
                warmupRound = value;
                PlayerPrefs.SetInt("Settings_WarmupRound", Convert.ToInt32(value));
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// The stored value is returned as is, with 0.5 used only when the key is missing.
        /// </summary>
        public float Volume
        {
            get
            {
                if (volumeRead)
                {
                    return volume;
                }

                volume = PlayerPrefs.GetFloat("Settings_Volume", 0.5f);
                volumeRead = true;
                return volume;
            }
            set
            {
                volume = value;
                PlayerPrefs.SetFloat("Settings_Volume", value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Uses 40 when the key is missing; MaxSwipeTime below uses 50.
        /// </summary>
        public float MinimumSwipeDistance
        {
            get
            {
                if (minSwipeDistanceRead)
                {
                    return minSwipeDistance;
                }

                minSwipeDistance = PlayerPrefs.GetFloat("Settings_MinSwipeDistance", 40);
                minSwipeDistanceRead = true;
                return minSwipeDistance;
            }
            set
            {
                minSwipeDistance = value;
                PlayerPrefs.SetFloat("Settings_MinSwipeDistance", value);
                PlayerPrefs.Save();
            }
        }

        public float MaxSwipeTime
        {
            get
            {
                if (maxSwipeTimeRead)
                {
                    return maxSwipeTime;
                }

                maxSwipeTime = PlayerPrefs.GetFloat("Settings_MaxSwipeTime", 50);
                maxSwipeTimeRead = true;
                return maxSwipeTime;
            }
            set
            {
                maxSwipeTime = value;
                PlayerPrefs.SetFloat("Settings_MaxSwipeTime", value);
                PlayerPrefs.Save();
            }
        }
        /// <summary>
        /// No fallback is passed, so an unsaved zoom speed reads as 0 from PlayerPrefs.GetFloat;
        /// OrthographicZoomSpeed behaves the same.
        /// </summary>
        public float PerspectiveZoomSpeed
        {
            get
            {
                if (perspectiveZoomRead)
                {
                    return perspectiveZoom;
                }

                perspectiveZoom = PlayerPrefs.GetFloat("Settings_PerspectiveZoomSpeed");
                perspectiveZoomRead = true;
                return perspectiveZoom;
            }
            set
            {
                perspectiveZoom = value;
                PlayerPrefs.SetFloat("Settings_PerspectiveZoomSpeed", value);
                PlayerPrefs.Save();
            }
        }

        public float OrthographicZoomSpeed
        {
            get
            {
                if (orthographicZoomRead)
                {
                    return orthographicZoom;
                }

                orthographicZoom = PlayerPrefs.GetFloat("Settings_OrthographicZoomSpeed");
                orthographicZoomRead = true;
                return orthographicZoom;
            }
            set
            {
                orthographicZoom = value;
                PlayerPrefs.SetFloat("Settings_OrthographicZoomSpeed", value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Reads as false until set, because a missing key gives 0; the setter, like WarmUpRound's,
        /// leaves the read flag as it is.
        /// </summary>
        public bool TutorialChecked
        {
            get
            {
                if (tutorialCheckedRead)
                {
                    return tutorialChecked;
                }

                tutorialChecked = Convert.ToBoolean(PlayerPrefs.GetInt("Settings_TutorialChecked"));
                tutorialCheckedRead = true;
                return tutorialChecked;
            }
            set
            {
                tutorialChecked = value;
                PlayerPrefs.SetInt("Settings_TutorialChecked", Convert.ToInt32(value));
                PlayerPrefs.Save();
            }
        }
    }
}
