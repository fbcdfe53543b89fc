/*
 * Once, at Awake, colors the Image from the gradient at the current millisecond over 1000, e.g.
 * 250 ms gives 0.25.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class ImageGradient : MonoBehaviour
    {
        public Gradient gradient;

        void Awake()
        {
            var date = DateTime.Now;
            GetComponent<Image>().color = gradient.Evaluate(date.Millisecond / 1000f);
        }
    }
}
