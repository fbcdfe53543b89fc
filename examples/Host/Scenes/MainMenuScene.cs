using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    // The MainMenu scene: GameManager, the event system, the dialog the screens share, and one state a screen,
    // each with its canvas. A screen is built in its own file MainMenuScene.<State>.cs and listed once in Build.
    public static partial class MainMenuScene
    {
        // The scene's one dialog (UI.ModalPanel), built before the screens.
        internal static ModalPanel Dialog { get; private set; }

        public static void Build()
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Dialog = BuildDialog();

            // The screens, one line each.
            BuildMainMenu();
            BuildHills();
            BuildCredits();
            BuildAds();
            BuildReward();
            BuildPlayerInfo();
            BuildGameMode();
            BuildHillRecords();
            BuildHillSelect();
            BuildReplays();
            BuildReplayPlayer();
        }

        // A state on its own object, its canvas a child; the state hides the canvas until it is entered.
        internal static T State<T>(string name, out Transform canvas) where T : AbstractState
        {
            var state = new GameObject(name).AddComponent<T>();
            canvas = Canvas(name + "Canvas", state.transform).transform;
            state.GetType().GetField("canvas")?.SetValue(state, canvas.GetComponent<Canvas>());
            return state;
        }

        // Dialog buttons are DialogButton1 to DialogButton4, the text field DialogInput.
        internal static ModalPanel BuildDialog()
        {
            var panel = Panel("Dialog", Canvas("DialogCanvas").transform);
            var dialog = panel.AddComponent<ModalPanel>();
            dialog.panelBackgroundImage = panel.GetComponent<Image>();
            dialog.title = Text("DialogTitle", panel.transform);
            dialog.question = Text("DialogQuestion", panel.transform);
            dialog.inputField = Control<InputField>("DialogInput", panel.transform);
            dialog.button1 = Button("DialogButton1", panel.transform, "");
            dialog.button2 = Button("DialogButton2", panel.transform, "");
            dialog.button3 = Button("DialogButton3", panel.transform, "");
            dialog.button4 = Button("DialogButton4", panel.transform, "");
            Fill(dialog);
            panel.SetActive(false);
            return dialog;
        }
    }
}
