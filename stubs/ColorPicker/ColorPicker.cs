// Stand-in for the HSV colour picker asset's ColorPicker component (global namespace, beside the
// asset's ColorValues): it holds the current colour and raises onValueChanged when it changes.
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ColorChangedEvent : UnityEvent<Color>
{
}

public class ColorPicker : MonoBehaviour
{
    private Color color = Color.red;

    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    public Color CurrentColor
    {
        get { return color; }
        set
        {
            if (color == value) return;
            color = value;
            onValueChanged.Invoke(value);
        }
    }
}
