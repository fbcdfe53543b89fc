/*
 * Receives pointer down, up and click events on this UI object with empty handlers, so those
 * events are taken by this object and cause nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class ButtonSettingsPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public GameObject SettingsPanel;
        public float MaxAnchor = 0.3f;

        public void OnPointerClick(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
