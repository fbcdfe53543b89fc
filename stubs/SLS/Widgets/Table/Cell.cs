// Stands in for the SLS table widget asset's Cell: a shown header cell or row that takes the pointer's click.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace SLS.Widgets.Table
{
    public class Cell : MonoBehaviour, IPointerClickHandler
    {
        internal UnityAction click;

        public void OnPointerClick(PointerEventData eventData)
        {
            click();
        }
    }
}
