/*
 * Steps an Image through the Colors array, one entry per ChangeColor call, wrapping to the start
 * after the last.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Image))]
    public class ImageColorChanger : MonoBehaviour
    {
        private Image image;
        public Color[] Colors;
        /// <summary>
        /// Starts at 1 because Awake already shows Colors[0]; with three colors, successive calls
        /// show 1, 2, 0, 1 and so on.
        /// </summary>
        private int colorIndex = 1;

        private void Awake()
        {
            image = gameObject.GetComponent<Image>();
            image.color = Colors[0];
        }

        public void ChangeColor()
        {
            if (colorIndex >= Colors.Length)
            {
                colorIndex = 0;
            }
            image.color = Colors[colorIndex];
            colorIndex++;
        }
    }
}
