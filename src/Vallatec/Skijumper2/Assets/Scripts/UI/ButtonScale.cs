/*
 * Grows the button while the pointer is over it and shrinks it back after exit, changing x and y
 * scale by ScaleIncrease per frame, so speed depends on frame rate, up to MaxScale and down to the
 * scale recorded in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonScale : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
    {
        public float MaxScale = 3f;
        public float ScaleIncrease = 0.05f;

        private Quaternion defaultRotation;
        private readonly Animator anim;
        private Vector3 originalScale;
        private bool startScale;

        void Start()
        {
            originalScale = transform.localScale;
        }

        private void Update()
        {
            if (transform.gameObject.activeSelf)
            {
                var scale = transform.localScale;
                // Checks come before the step, so size can pass either bound by one step: starting
                // from 1 with 0.05 it stops near 3.05 for MaxScale 3.
                if (transform.localScale.x <= MaxScale && startScale)
                {
                    // The added vector's z is 0, so depth scale is unchanged.
                    transform.localScale = scale + new Vector3(ScaleIncrease, ScaleIncrease);
                }
                else if (transform.localScale.x > originalScale.x && !startScale)
                {
                    transform.localScale = scale + new Vector3(-ScaleIncrease, -ScaleIncrease);
                }
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            startScale = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            startScale = true;
        }
    }
}
