using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Skijumper2.Host
{
    // Plain object building shared by the host's scene builders: canvases, panels, texts, buttons and other
    // controls, a fade animator, and a filler for a component's null UI fields. Art is blank (no sprites).
    public static class SceneKit
    {
        // A UI object (with a RectTransform) under parent, with the given components.
        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            foreach (var type in components) go.AddComponent(type);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static Canvas Canvas(string name, Transform parent = null)
        {
            return Node(name, parent).AddComponent<Canvas>();
        }

        public static GameObject Panel(string name, Transform parent)
        {
            return Node(name, parent, typeof(Image));
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = Node(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        // A button with a label; onClick stands for the handler that the scene wires in the inspector.
        public static Button Button(string name, Transform parent, string label, UnityAction onClick = null)
        {
            var button = Node(name, parent, typeof(Image)).AddComponent<Button>();
            Text(name + "Label", button.transform, label);
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        public static T Control<T>(string name, Transform parent) where T : Component
        {
            return Node(name, parent).AddComponent<T>();
        }

        // The animator whose faded state carries LoadStateOnEnter.
        public static Animator Fade(string name, Transform parent)
        {
            var animator = Node(name, parent, typeof(Image)).AddComponent<Animator>();
            animator.AddBehaviour(new LoadStateOnEnter());
            return animator;
        }

        // Gives each null public UI field of the component a new object under parent (default: the component's
        // own object), named after the field; null events get an empty event.
        public static T Fill<T>(T component, Transform parent = null) where T : Component
        {
            parent = parent ?? component.transform;
            foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(component) != null) continue;
                var type = field.FieldType;
                var name = char.ToUpperInvariant(field.Name[0]) + field.Name.Substring(1);
                object value =
                    type == typeof(Text) ? Text(name, parent)
                    : type == typeof(Button) ? Button(name, parent, "")
                    : type == typeof(GameObject) ? Node(name, parent)
                    : type == typeof(Image) || typeof(Selectable).IsAssignableFrom(type) ? Node(name, parent).AddComponent(type)
                    : typeof(UnityEventBase).IsAssignableFrom(type) ? Activator.CreateInstance(type)
                    : null;
                if (value != null) field.SetValue(component, value);
            }
            return component;
        }

        // A label that names its button after its text (Prefix + text without spaces), so that the host's click
        // finds buttons made from one prefab, e.g. HillRuka.
        public class NamingLabel : Text
        {
            public string Prefix;

            public override string text
            {
                get { return base.text; }
                set
                {
                    base.text = value;
                    var button = GetComponentInParent<Button>();
                    if (button != null) button.name = Prefix + value.Replace(" ", "");
                }
            }
        }
    }
}
