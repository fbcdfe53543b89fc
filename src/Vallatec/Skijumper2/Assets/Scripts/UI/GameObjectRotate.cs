/*
 * Same hover rotation as ButtonRotate but without requiring a Button: pointer enter enables the
 * Animator and plays RotatingButton, pointer exit disables it and Update eases the transform back
 * to the rotation from Awake, snapping once within 0.01 degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class GameObjectRotate : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
    {
        private Quaternion defaultRotation;

        private Animator anim;
        private bool rotateBack;

        // Use this for initialization
        private void Awake()
        {
            anim = GetComponent<Animator>();
            anim.enabled = false;
            // Recorded while the Animator is off, so it is the resting rotation, not an animated
            // pose.
            defaultRotation = GetComponent<Transform>().rotation;
        }

        // Update is called once per frame
        private void Update()
        {
            if (rotateBack)
            {
                if (Quaternion.Angle(transform.rotation, defaultRotation) > 0.01f)
                {
                    // Eases a fraction of the remaining angle each frame, the shorter way round,
                    // using unscaled time.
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
            // Update only moves the object while this flag is set; it clears itself after the
            // snap.
            rotateBack = true;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            anim.enabled = true;
            anim.Play("RotatingButton");
        }
    }
}
