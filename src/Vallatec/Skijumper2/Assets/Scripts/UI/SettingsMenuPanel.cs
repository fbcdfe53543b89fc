/*
 * Binds the settings panel's toggles, sliders and language dropdown to GameManager's settings and
 * volume, and writes each change back as its UI callback fires. Start copies the stored values
 * into the controls and fills the dropdown from the supported languages; OnEnable refreshes only
 * the volume. Showing and hiding are animated: ShowPanel and HidePanel set flags, and Update eases
 * the panel's anchors toward the target every frame until a threshold is reached. The drag
 * callbacks pick the direction from where the drag began relative to this object.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using SmartLocalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class SettingsMenuPanel : MonoBehaviour
    {
        public GameObject settingsMenuPanel;
        public Toggle warmupRoundToggle;
        public Toggle showPreviousJumpToggle;
        public Toggle showWorldRecordToggle;
        public Slider volumeSlider;
        public Dropdown languageDrowdown;
        public Slider minDistanceSlider;
        public Slider maxTimeSlider;
        public Text swipeDistanceText;
        public Text swipeTimeText;
        public Text volumeText;
        public Text appVersionText;

        /// <summary>
        /// Panel width in anchor units: the shown panel spans x from 0 to this value, and the
        /// hidden panel spans from minus this value to 0.
        /// </summary>
        public float slideInitialValue = 0.3f;
        /// <summary>
        /// Fraction of the remaining distance that Mathf.Lerp covers each frame; at 0.1, a gap of
        /// 0.3 becomes 0.27 after one frame, so the motion eases out.
        /// </summary>
        public float smoothing = 0.1f;

        /// <summary>
        /// Read by Update. ShowPanel and HidePanel leave at most one of these flags set, and each
        /// slide method clears its own flag on arrival.
        /// </summary>
        private bool startSlideIn = false;
        private bool startSlideOut = false;
        private RectTransform panelRectTransform;
        private float offsetX;
        /// <summary>
        /// Target state, set as soon as a show or hide starts rather than when the animation ends;
        /// ShowHidePanel toggles on it.
        /// </summary>
        private bool isShown = false;

        private void Awake()
        {            
            // The slide methods move this cached transform, which belongs to settingsMenuPanel
            // rather than to this object.
            panelRectTransform = settingsMenuPanel.GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
          // Rereads the volume on every enable so the slider matches GameManager's current value.
          SetVolume();
        }

        // Start is called before the first frame update
        void Start()
        {
            warmupRoundToggle.isOn = GameManager.Instance().SettingsService.WarmUpRound;
            showPreviousJumpToggle.isOn = GameManager.Instance().SettingsService.ShowPreviousJump;
            showWorldRecordToggle.isOn = GameManager.Instance().SettingsService.ShowWorldRecord;
            SetVolume();

            languageDrowdown.ClearOptions();
            // SingleOrDefault gives null when the saved code matches no supported language, and
            // then SetCulture below only logs a warning.
            var currentCulture = LanguageManager.Instance.GetSupportedLanguages().Where(c => c.languageCode == GameManager.Instance().SettingsService.Language).SingleOrDefault();
            var languageIndex = 0;
            foreach (var culture in LanguageManager.Instance.GetSupportedLanguages())
            {
                languageDrowdown.options.Add(new Dropdown.OptionData() { text = culture.nativeName });
                // languageIndex follows the list order, so the selected index lines up with the
                // ElementAt(index) lookup in OnLanguageChange.
                if(currentCulture != null && culture.nativeName == currentCulture.nativeName)
                {
                    languageDrowdown.value = languageIndex;
                }
                    

                languageIndex++;
            }

            SetCulture(currentCulture);

            // The listener is added after the initial value is set, so filling the dropdown does
            // not trigger OnLanguageChange.
            languageDrowdown.onValueChanged.AddListener(OnLanguageChange);

            maxTimeSlider.value = GameManager.Instance().SettingsService.MaxSwipeTime;
            // The display truncates: a value of 249.7 shows as 249ms.
            swipeTimeText.text = string.Format("{0}ms", (int)maxTimeSlider.value);

            minDistanceSlider.value = GameManager.Instance().SettingsService.MinimumSwipeDistance;
            swipeDistanceText.text = string.Format("{0} px", (int)minDistanceSlider.value);

            appVersionText.text = Application.version + " " + Application.productName;
        }

        private void SetVolume()
        {
            volumeSlider.value = GameManager.Instance().Volume;
            // Volume is a fraction shown as a percentage; 0.456 becomes 45.6 and truncates to 45
            // %.
            volumeText.text = string.Format("{0} %", (int)(volumeSlider.value * 100));
        }

        // Update is called once per frame
        void Update()
        {
            // Slide-out takes priority if both flags are set. Only ShowPanel sets startSlideOut,
            // and it clears startSlideIn at the same time.
            if (startSlideOut)
            {
                SlideOut();
            }
            else if (startSlideIn)
            {
                SlideIn();
            }
        }

        private void SlideOut()
        {
            // Eases both x anchors toward the shown span from 0 to slideInitialValue; y stays 0 to
            // 1 so the panel keeps its full height.
            panelRectTransform.anchorMin = new Vector2(Mathf.Lerp(panelRectTransform.anchorMin.x, 0, smoothing), 0);
            panelRectTransform.anchorMax = new Vector2(Mathf.Lerp(panelRectTransform.anchorMax.x, slideInitialValue, smoothing), 1);

            // Arrival is judged on anchorMax alone, while anchorMin converges on its own.
            if (panelRectTransform.anchorMax.x >= slideInitialValue)
            {
                startSlideOut = false;
                isShown = true;
            }
        }

        private void SlideIn()
        {
            panelRectTransform.anchorMin = new Vector2(Mathf.Lerp(panelRectTransform.anchorMin.x, -slideInitialValue, smoothing), 0);
            panelRectTransform.anchorMax = new Vector2(Mathf.Lerp(panelRectTransform.anchorMax.x, 0, smoothing), 1);

            // Arrival is judged on anchorMin reaching the hidden position.
            if (panelRectTransform.anchorMin.x <= -slideInitialValue)
            {
                startSlideIn = false;
                isShown = false;
            }
        }

        public void ShowHidePanel()
        {
            if (isShown)
            {
                HidePanel();
            }
            else
            {
                ShowPanel();
            }
        }

        public void ShowPanel()
        {
            startSlideOut = true;
            startSlideIn = false;
            isShown = true;
        }

        public void HidePanel()
        {
            startSlideOut = false;
            startSlideIn = true;
            isShown = false;
        }

        public void BeginDrag()
        {
            // The offset is positive when the pointer starts left of this object's position and
            // negative when it starts to the right; OnDrag uses only its sign.
            offsetX = transform.position.x - Input.mousePosition.x;
            Debug.Log("Drag offset: " + offsetX);
        }

        public void OnDrag()
        {
            // The direction comes from the start offset, not from the drag movement. The flag
            // checks skip the call when that slide is already running.
            if (offsetX > 0 && !startSlideOut)
            {
                ShowPanel();
            }
            else if (offsetX < 0 && !startSlideIn)
            {
                HidePanel();
            }
        }

        public void OnWarmupChange()
        {
            GameManager.Instance().SettingsService.WarmUpRound = warmupRoundToggle.isOn;
        }

        public void OnShowPreviousJumpChange()
        {
            GameManager.Instance().SettingsService.ShowPreviousJump = showPreviousJumpToggle.isOn;
        }

        public void OnShowWorldRecordChange()
        {
            GameManager.Instance().SettingsService.ShowWorldRecord = showWorldRecordToggle.isOn;
        }

        public void OnVolumeChange()
        {
            GameManager.Instance().Volume = volumeSlider.value;
            if (GameManager.Instance().IsMuted)
            {
                GameManager.Instance().Mute();
            }
            
            volumeText.text = string.Format("{0} %", (int)(volumeSlider.value * 100));
        }

        public void OnLanguageChange(int index)
        {
            // index is the dropdown position, which matches the order of GetSupportedLanguages as
            // filled in Start.
            var culture = LanguageManager.Instance.GetSupportedLanguages().ElementAt(index);
            SetCulture(culture);
        }

        private void SetCulture(SmartCultureInfo culture)
        {
            // The language switch, the LanguageChangedEvent and the saved code happen together,
            // and only for a non-null, supported culture; otherwise only a warning is logged.
            if (culture != null && LanguageManager.Instance.IsCultureSupported(culture))
            {
                Debug.Log("Language changed: " + culture.nativeName);
                LanguageManager.Instance.ChangeLanguage(culture);
                EventManager.Instance.Raise(new LanguageChangedEvent(culture));
                GameManager.Instance().SettingsService.Language = culture.languageCode;
            }
            else
            {
                Debug.LogWarning("Culture: " + (culture != null ? culture.nativeName : "null") + " not supported");
            }
        }

        public void OnMinSwipeDistanceChange()
        {
            GameManager.Instance().SettingsService.MinimumSwipeDistance = minDistanceSlider.value;
            swipeDistanceText.text = string.Format("{0} px", (int)minDistanceSlider.value);
        }

        public void OnMaxSwipeTimeChange()
        {
            GameManager.Instance().SettingsService.MaxSwipeTime = maxTimeSlider.value;
            swipeTimeText.text = string.Format("{0}ms", (int)maxTimeSlider.value);
        }

        public void OnResetPlayerPrefs()
        {
            // Deletes every PlayerPrefs key and saves at once, then rebuilds the database with
            // Drop followed by Initialize.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();

            GameManager.Instance().Database.Drop();
            GameManager.Instance().Database.Initialize();
        }
    }
}
