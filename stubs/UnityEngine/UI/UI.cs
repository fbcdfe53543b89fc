// Stand-in for the Unity engine API: UnityEngine.UI (graphics, selectables with their events, layout groups
// as plain holders). Value setters raise onValueChanged only when the value changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; }
        public Image image => GetComponent<Image>();

        /// <summary>
        /// Reads only the interactable flag; Unity's version also returns false when a parent
        /// CanvasGroup blocks interaction.
        /// </summary>
        public bool IsInteractable()
        {
            return interactable;
        }

        /// <summary>
        /// Any pointer button selects here, while Unity's Selectable reacts only to the left
        /// button.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool on = true;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float current;
        private float min;
        private float max = 1;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set
            {
                // Clamping here never raises onValueChanged, whereas Unity's Slider invokes its
                // callback when a new bound moves the value.
                min = value;
                current = Mathf.Clamp(current, min, max);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                current = Mathf.Clamp(current, min, max);
            }
        }

        public virtual float value
        {
            get { return current; }
            set
            {
                var v = Mathf.Clamp(value, min, max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public class OptionData
        {
            public string text { get; set; }
        }

        private int current;

        public List<OptionData> options { get; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        public int value
        {
            get { return current; }
            set
            {
                if (value == current || options.Count == 0) return;
                current = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(current);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string current = "";

        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();

        public string text
        {
            get { return current; }
            set
            {
                value = value ?? "";
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Only Flexible exists here; Unity also has FixedColumnCount and FixedRowCount.
        /// </summary>
        public enum Constraint
        {
            Flexible
        }

        public RectOffset padding { get; set; } = new RectOffset();
        public Constraint constraint { get; set; }
        /// <summary>
        /// Get-only and always zero here, while Unity's GridLayoutGroup lets spacing be set.
        /// </summary>
        public Vector2 spacing { get; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}
