/*
 * After a random wait of TimeMin to TimeMax seconds of unscaled time, blends the Image's color
 * toward a random color by LerpT, then draws a new wait.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Image))]
    public class ImageColorRotator : MonoBehaviour
    {
        private float timer;
        /// <summary>
        /// 1 replaces the color outright; 0.5 moves halfway from the current color to the random
        /// one.
        /// </summary>
        public float LerpT = 1.0f;
        public float TimeMin = 2.0f, TimeMax = 3.0f;
        private float ColorChangeTime;
        private Image image;

        void Start()
        {
            ColorChangeTime = Random.Range(TimeMin, TimeMax);
            image = gameObject.GetComponent<Image>();
        }

        void Update()
        {
            // Unscaled time keeps the rotation going while Time.timeScale is 0.
            timer += Time.unscaledDeltaTime;

            if (timer >= ColorChangeTime)
            {
                Color next = Random.ColorHSV(0f, 1f, 0f, 1f);
                Color now = gameObject.GetComponent<Image>().color;
                image.color = Color.Lerp(now, next, LerpT);

                timer = 0;
                ColorChangeTime = Random.Range(TimeMin, TimeMax);
            }
        }
    }
}
