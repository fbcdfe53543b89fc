/*
 * Describes a dialog as plain data classes and shows it on one reusable panel. Choice activates
 * the panel, sets its texts, and turns on each button, the icon, the input field and the slider
 * only when its details are non-null. Every call first clears the listeners it manages, so
 * handlers from a previous dialog never stay attached. Each shown button closes the panel and then
 * runs its own action.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    /// <summary>
    /// A button whose action is null still appears and only closes the panel.
    /// </summary>
    public class EventButtonDetails
    {
        public string buttonTitle;
        public Sprite buttonBackground;
        public UnityAction action;
    }

    /// <summary>
    /// The bounds go to the slider as given; action receives each new slider value.
    /// </summary>
    public class EventSliderDetails
    {
        public float minValue;
        public float maxValue;        
        public UnityAction<float> action;
    }

    /// <summary>
    /// valueChanged runs on every edit and endEdit when editing finishes; either may be null.
    /// </summary>
    public class InputFieldDetails
    {
        public UnityAction<string> valueChanged;
        public UnityAction<string> endEdit;
    }

    /// <summary>
    /// Any member left null hides that part of the panel, except panelBackgroundImage, whose null
    /// keeps the sprite already shown.
    /// </summary>
    public class ModalPanelDetails
    {
        public string title;
        public string question;
        public Sprite iconImage;
        public InputFieldDetails inputField;
        public Sprite panelBackgroundImage;
        public EventButtonDetails button1Details;
        public EventButtonDetails button2Details;
        public EventButtonDetails button3Details;
        public EventButtonDetails button4Details;
        public EventSliderDetails sliderDetails;
    }

    /// <summary>
    /// The one dialog of a scene: Choice fills it from the details, shows only the parts given,
    /// and a button click closes it before running the button's action.
    /// </summary>
    public class ModalPanel : MonoBehaviour
    {
        public Text title;
        public Text question;
        public Image iconImage;
        public Image panelBackgroundImage;
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;
        public InputField inputField;
        public Slider slider;

        public void Choice(ModalPanelDetails details)
        {
            gameObject.SetActive(true);
            title.text = details.title;
            question.text = details.question;
            iconImage.gameObject.SetActive(details.iconImage != null);
            iconImage.sprite = details.iconImage;
            if (details.panelBackgroundImage != null)
            {
                panelBackgroundImage.sprite = details.panelBackgroundImage;
            }
            SetButton(button1, details.button1Details);
            SetButton(button2, details.button2Details);
            SetButton(button3, details.button3Details);
            SetButton(button4, details.button4Details);

            inputField.gameObject.SetActive(details.inputField != null);
            inputField.onValueChanged.RemoveAllListeners();
            inputField.onEndEdit.RemoveAllListeners();
            if (details.inputField != null)
            {
                // The text is cleared before the new listeners are attached, so clearing cannot
                // fire the new valueChanged handler.
                inputField.text = string.Empty;
                if (details.inputField.valueChanged != null)
                {
                    inputField.onValueChanged.AddListener(details.inputField.valueChanged);
                }
                if (details.inputField.endEdit != null)
                {
                    inputField.onEndEdit.AddListener(details.inputField.endEdit);
                }
            }

            slider.gameObject.SetActive(details.sliderDetails != null);
            slider.onValueChanged.RemoveAllListeners();
            if (details.sliderDetails != null)
            {
                // Bounds are set before the action is attached, so clamping the current value into
                // the new range does not call it; the slider's value is not reset otherwise.
                slider.minValue = details.sliderDetails.minValue;
                slider.maxValue = details.sliderDetails.maxValue;
                if (details.sliderDetails.action != null)
                {
                    slider.onValueChanged.AddListener(details.sliderDetails.action);
                }
            }
        }

        /// <summary>
        /// The panel is closed first, so an action may open the next dialog.
        /// </summary>
        private void SetButton(Button button, EventButtonDetails details)
        {
            button.gameObject.SetActive(details != null);
            button.onClick.RemoveAllListeners();
            if (details == null)
            {
                return;
            }
            // The label is the first Text component found in the button's children.
            button.GetComponentInChildren<Text>().text = details.buttonTitle;
            // Without a background the button keeps whatever sprite it had, possibly one from an
            // earlier dialog.
            if (details.buttonBackground != null)
            {
                button.image.sprite = details.buttonBackground;
            }
            button.onClick.AddListener(ClosePanel);
            if (details.action != null)
            {
                button.onClick.AddListener(details.action);
            }
        }

        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }
    }
}
