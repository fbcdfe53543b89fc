using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    /// <summary>
    /// Plain data handed to ModalPanel.Choice; each caller fills only the parts its dialog needs
    /// and leaves the rest null.
    /// </summary>
    public class EventButtonDetails
    {
        public string buttonTitle;
        public Sprite buttonBackground;
        public UnityAction action;
    }

    public class EventSliderDetails
    {
        public float minValue;
        public float maxValue;        
        public UnityAction<float> action;
    }

    public class InputFieldDetails
    {
        public UnityAction<string> valueChanged;
        public UnityAction<string> endEdit;
    }

    /// <summary>
    /// The dialogs in PlayerHUD set only the title, the question, the first two buttons and the
    /// input field.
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
}
