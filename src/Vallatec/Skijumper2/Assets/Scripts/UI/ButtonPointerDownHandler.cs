/*
 * Exposes whether a pointer is currently held down on this UI object, set on press and cleared on
 * release, for other code to poll.
 */
using UnityEngine;
using UnityEngine.EventSystems; 

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class ButtonPointerDownHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [System.NonSerialized]
        public bool PointerDown;

        public void OnPointerDown(PointerEventData eventData)
        {
            this.PointerDown = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            this.PointerDown = false;
        }
    }
}
