/*
 * Toggles a Button between an On and an Off look on each click, swapping its sprite, its colour or
 * both as set in the inspector, and starts in the On state. isOff remembers which look is showing;
 * ChangeImageOrColor lets other code or events perform the same toggle as a click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonImage : MonoBehaviour
    {
        [Header("Images")]
        public bool changeImage = true;
        public bool onlyOnce = false;
        public Sprite OnImage;
        public Sprite OffImage;

        [Header("Colors")]
        public bool ChangeColor;
        public Color OnColor;
        public Color OffColor;

        private Button button;
        private bool isOff;

        private void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnImageClick);

            // Without an OnImage, sprite swapping is switched off for good and only colour
            // changes, if enabled, still happen.
            if (OnImage != null)
            {
                button.GetComponent<Image>().sprite = OnImage;
            }
            else
            {
                changeImage = false;
                Debug.LogWarning("OnImage not set");
            }
        }

        private void OnImageClick()
        {
            // isOff starts false, so the first click applies the Off look.
            if (isOff)
            {
                if (changeImage)
                {
                    button.GetComponent<Image>().sprite = OnImage; 
                }

                if (ChangeColor)
                {
                    button.GetComponent<Image>().color = OnColor; 
                }

                isOff = false;
            }
            else
            {
                if (changeImage)
                {
                    button.GetComponent<Image>().sprite = OffImage; 
                }

                if (ChangeColor)
                {
                    button.GetComponent<Image>().color = OffColor; 
                }

                isOff = true;

                // With onlyOnce, the first switch to Off is final. Later clicks still flip
                // isOff but no longer change the image or colour.
                if (onlyOnce)
                {
                    changeImage = false;
                    ChangeColor = false;
                }
            }
        }

        /// <summary>
        /// Same toggle as a click, for callers outside the Button's onClick.
        /// </summary>
        public void ChangeImageOrColor()
        {
            OnImageClick();
        }
    }
}
