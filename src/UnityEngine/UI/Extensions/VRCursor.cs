/*
 * Drives a cursor object from the mouse. Each frame it scales the mouse position into the object's
 * x and y and publishes the result to VRInputModule. On a left click it submits to the collider it
 * last entered, while trigger enter and exit are forwarded to VRInputModule.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{

    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour
    {

        /// <summary>
        /// Multipliers that turn mouse pixels into this object's x and y on each axis.
        /// </summary>
        public float xSens, ySens;

        /// <summary>
        /// Set on trigger enter and cleared on exit; while it is null, a click submits nothing.
        /// </summary>
        Collider currentCollider;

        void Update()
        {
            Vector3 temp;
            temp.x = Input.mousePosition.x * xSens;
            temp.y = Input.mousePosition.y * ySens - 1f;
            // Keeps the current depth so that only x and y follow the mouse.
            temp.z = transform.position.z;
            transform.position = temp;

            VRInputModule.cursorPosition = transform.position;
            if (Input.GetMouseButtonDown(0))
            {
                if (currentCollider)
                    VRInputModule.PointerSubmit(currentCollider.gameObject);
            }
        }
        void OnTriggerEnter(Collider other)
        {
            VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
        }
        void OnTriggerExit(Collider other)
        {
            VRInputModule.PointerExit(other.gameObject);
            currentCollider = null;
        }
    }

}
