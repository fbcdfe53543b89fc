/*
 * Plays the RotatingButton animation while the pointer is over the button, and on exit turns the
 * Animator off and eases the transform back to the rotation captured in Awake, snapping to it once
 * within 0.01 degrees. The Animator stays off until the first pointer enter, and Awake expects an
 * Animator on the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonRotate : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
    {
        private Quaternion defaultRotation;

        private Animator anim;
        private bool rotateBack;

        private void Awake()
        {
            anim = GetComponent<Animator>();
            anim.enabled = false;
            defaultRotation = GetComponent<Transform>().rotation;
        }

        private void Update()
        {
            if (rotateBack)
            {
                // At 60 fps the step is about 1/60, so roughly 1.7% of the remaining angle per
                // frame, which slows as it nears the target.
                if (Quaternion.Angle(transform.rotation, defaultRotation) > 0.01f)
                {
                    // Moves a fraction of the remaining angle each frame, the shorter way round,
                    // using unscaled time, so it also eases back while paused.
                    transform.rotation = Quaternion.Lerp(transform.rotation, defaultRotation, Time.unscaledDeltaTime);
                }
                else
                {
                    transform.eulerAngles = defaultRotation.eulerAngles;
                    rotateBack = false;
                }
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            anim.enabled = false;
            rotateBack = true;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            anim.enabled = true;
            anim.Play("RotatingButton");
        }
    }
}
