using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;

namespace Skijumper2.Host
{
    // Plain object building shared by the host's scene builders: canvases, panels, texts, buttons and other
    // controls, a state with its canvas, the dialog, a fade animator, and a filler for a component's null UI
    // fields. Art is blank (no sprites).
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

        // A button whose image shows its state (UI.ButtonImage), e.g. mute, or play and pause.
        public static ButtonImage ToggleButton(string name, Transform parent, string label, UnityAction onClick = null)
        {
            var image = Button(name, parent, label, onClick).gameObject.AddComponent<ButtonImage>();
            image.OnImage = new Sprite();
            return image;
        }

        // A state on its own object, its canvas a child; the state hides the canvas until it is entered.
        public static T State<T>(string name, out Transform canvas) where T : AbstractState
        {
            var state = new GameObject(name).AddComponent<T>();
            canvas = Canvas(name + "Canvas", state.transform).transform;
            state.GetType().GetField("canvas")?.SetValue(state, canvas.GetComponent<Canvas>());
            return state;
        }

        // A scene's dialog (UI.ModalPanel): buttons DialogButton1 to DialogButton4, the text field DialogInput.
        public static ModalPanel BuildDialog()
        {
            var panel = Panel("Dialog", Canvas("DialogCanvas").transform);
            var dialog = panel.AddComponent<ModalPanel>();
            dialog.panelBackgroundImage = panel.GetComponent<Image>();
            dialog.title = Text("DialogTitle", panel.transform);
            dialog.question = Text("DialogQuestion", panel.transform);
            dialog.inputField = Node("DialogInput", panel.transform).AddComponent<InputField>();
            dialog.button1 = Button("DialogButton1", panel.transform, "");
            dialog.button2 = Button("DialogButton2", panel.transform, "");
            dialog.button3 = Button("DialogButton3", panel.transform, "");
            dialog.button4 = Button("DialogButton4", panel.transform, "");
            Fill(dialog);
            panel.SetActive(false);
            return dialog;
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
