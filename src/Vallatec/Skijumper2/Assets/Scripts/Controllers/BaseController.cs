/*
 * Tells whether the pointer is over a UI element by raycasting the mouse position through the
 * current EventSystem; the class adds nothing else.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Controllers
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public abstract class BaseController : MonoBehaviour
    {
        /// <summary>
        ///  Determines if position touched is on a UI object
        /// </summary>
        public static bool IsPointerOverUIObject()
        {
            var m_PointerEventData = new PointerEventData(EventSystem.current)
            {
                position = new Vector2(Input.mousePosition.x, Input.mousePosition.y)
            };

            var m_Results = new List<RaycastResult>();

            EventSystem.current.RaycastAll(m_PointerEventData, m_Results);
            // A hit on any UI object counts.
            return m_Results.Count > 0;
        }
    }
}
