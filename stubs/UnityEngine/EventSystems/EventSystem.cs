// Stand-in for the Unity engine API: UnityEngine.EventSystems. There is no screen to raycast: the pointer is
// over a UI object only while the host presses or holds one (PlayerLoop.Click/Hold), and the pointer events
// reach the IPointer* handlers through ExecuteEvents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
    }

    public static class ExecuteEvents
    {
        // Calls the handlers of type T on the first object, from target up its parents, that has any;
        // a handler's exception is logged, as the event system does.
        public static GameObject ExecuteHierarchy<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> functor) where T : IEventSystemHandler
        {
            for (var g = target; g != null; g = g.parent)
            {
                var handlers = g.components.OfType<T>().Where(h => h is Behaviour b && b.isActiveAndEnabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers)
                {
                    try
                    {
                        functor(h, data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                return g;
            }
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        internal static GameObject pointerOver;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (pointerOver != null) raycastResults.Add(new RaycastResult());
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOver != null;
        }

        private void OnEnable()
        {
            if (current == null) current = this;
        }

        private void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
