/*
 * Ties a volume slider and a mute button to GameManager's volume and mute state, keeping a
 * percentage label and the mute button's image in step with both.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class PauseMenu : MonoBehaviour
    {
        public Slider volumeSlider;
        public Text volumeText;
        public Button muteButton;

        private ButtonImage buttonImage;

        /// <summary>
        /// Holds the mute state as this menu last saw it, so each change toggles the button image
        /// once.
        /// </summary>
        private bool hasMuted = false;

        void Start()
        {
            // buttonImage is fetched first because setting the slider value below can fire
            // OnVolumeChange, which uses it.
            buttonImage = muteButton.GetComponent<ButtonImage>();
            volumeSlider.onValueChanged.AddListener(OnVolumeChange);
            volumeSlider.value = GameManager.Instance().Volume;
            // The cast truncates, e.g. volume 0.657 shows "65 %".
            volumeText.text = string.Format("{0} %", (int)(GameManager.Instance().Volume * 100));
            muteButton.onClick.AddListener(OnMute);
        }

        public void OnVolumeChange(float value)
        {
            GameManager.Instance().Volume = value;
            volumeText.text = string.Format("{0} %", (int)(value * 100));
            if (hasMuted && value > 0f)
            {
                buttonImage.ChangeImageOrColor();
                hasMuted = false;
                Debug.Log("Has unmuted from slider");
            }
            if (!hasMuted && GameManager.Instance().IsMuted)
            {
                Debug.Log("Has muted from slider");
                buttonImage.ChangeImageOrColor();
                hasMuted = true;
            }
        }

        void OnMute()
        {
            Debug.Log("OnMute");
            GameManager.Instance().Mute();
            // hasMuted is updated before the slider moves, so the OnVolumeChange call that the
            // move may trigger sees the new state.
            hasMuted = GameManager.Instance().IsMuted;
            volumeSlider.value = GameManager.Instance().Volume;
        }
    }
}
