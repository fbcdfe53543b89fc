/*
 * Blinks the Image between its starting colour and FlashColor, swapping once every FlashTime
 * seconds of unscaled time so it keeps blinking while the game is paused, and puts the starting
 * colour back when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Image))]
    public class ButtonFlash : MonoBehaviour
    {
        public float FlashTime = 0.5f;
        public Color FlashColor;

        private Color defaultColor;
        private Image image;
        private float timer;

        private void Awake()
        {
            image = GetComponent<Image>();
            defaultColor = image.color;
        }

        private void Update()
        {
            timer += Time.unscaledDeltaTime;

            if (timer >= FlashTime)
            {
                // Picks whichever of the two colours is not showing; Lerp with t = 1 then returns
                // exactly that colour.
                var c = image.color == defaultColor ? FlashColor : defaultColor;
                image.color = Color.Lerp(FlashColor, c, 1f);
                timer = 0;
            }
        }

        private void OnDisable()
        {
            var c = image.color;
            image.color = Color.Lerp(c, defaultColor, 1f);
        }
    }
}
