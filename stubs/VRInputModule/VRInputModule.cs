// Stand-in for the Unity UI Extensions library's VRInputModule: the cursor position, and pointer enter, exit
// and submit passed to the target's IPointer* handlers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        public static Vector3 cursorPosition;

        private static PointerEventData Data => new PointerEventData(EventSystem.current);

        public static void PointerEnter(GameObject obj)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(obj, Data, (h, d) => h.OnPointerEnter(d));
        }

        public static void PointerExit(GameObject obj)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(obj, Data, (h, d) => h.OnPointerExit(d));
        }

        public static void PointerSubmit(GameObject obj)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(obj, Data, (h, d) => h.OnPointerClick(d));
        }
    }
}
