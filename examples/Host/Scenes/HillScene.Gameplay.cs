/*
 * Builds a hill scene's gameplay canvas and wires its objects into the Gameplay component on that
 * canvas: the balance buttons, start, continue, skip and pause, the pause menu, the save panel,
 * the notices, the HUD and the tutorial. BuildGameplay creates the objects and assigns them to
 * fields, while BuildHud and BuildTutorial return the components they make. The order counts: the
 * tutorial reads the balance buttons set first, and BuildReplayControls runs last because it reads
 * the buttons, SavePanel, ReplayPanel and Tutorial assigned before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts;
using Vallatec.Skijumper2.Assets.Scripts.Behaviors;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class HillScene
    {
        // Gameplay on its canvas: the balance buttons, tap to start, continue, skip, pause and its menu, the
        // screenshot and save buttons, the HUD with the wind and the traffic light, and the tutorial.
        private static void BuildGameplay()
        {
            var canvas = Canvas("GameplayCanvas").transform;
            var gameplay = canvas.gameObject.AddComponent<Gameplay>();
            gameplay.ButtonLeft = Balance("ButtonLeft", canvas);
            gameplay.ButtonRight = Balance("ButtonRight", canvas);
            // The start button has an empty label; the local copy of its GameObject lets the
            // listener hide the button once it is clicked.
            gameplay.tapToStartButton = Button("TapToStartButton", canvas, "");
            var tapToStart = gameplay.tapToStartButton.gameObject;
            gameplay.tapToStartButton.onClick.AddListener(() => tapToStart.SetActive(false));
            gameplay.tapToContinueButton = Button("ContinueButton", canvas, "Continue");
            gameplay.skipToNextLevelButton = Button("SkipButton", canvas, "Skip");
            gameplay.pauseButton = Button("PauseButton", canvas, "Pause");
            // The pause button starts hidden.
            gameplay.pauseButton.gameObject.SetActive(false);
            Button("ScreenshotButton", canvas, "Screenshot", gameplay.SaveScreenshot);
            gameplay.SavePanel = Panel("SavePanel", canvas);
            gameplay.saveReplayButton = Button("SaveReplayButton", gameplay.SavePanel.transform, "Save replay", gameplay.SaveReplay);
            gameplay.fader = Panel("Fader", canvas);
            gameplay.AchievementLevel = Notice("LevelAchieved", canvas, "Level up!");
            gameplay.PersonalRecordPanel = Notice("PersonalRecord", canvas, "Personal best!");

            var pause = Panel("PauseMenu", canvas);
            // Gameplay holds the pause menu by its RectTransform, and the PauseMenu component sits
            // on the same panel object.
            gameplay.pauseMenu = pause.GetComponent<RectTransform>();
            var menu = pause.AddComponent<PauseMenu>();
            menu.volumeSlider = Node("VolumeSlider", pause.transform).AddComponent<Slider>();
            menu.volumeText = Text("VolumeText", pause.transform);
            // ToggleButton's result is only used to reach the Button component, which is what
            // PauseMenu takes as its mute control.
            menu.muteButton = ToggleButton("MuteButton", pause.transform, "Mute").GetComponent<Button>();
            Button("ResumeButton", pause.transform, "Resume", gameplay.Resume);
            Button("QuitButton", pause.transform, "Quit", gameplay.QuitToMainMenu);

            gameplay.hudManager = BuildHud(canvas);
            gameplay.ReplayPanel = Panel("ReplayPanel", canvas);
            gameplay.replayTime = Text("ReplayTime", gameplay.ReplayPanel.transform);
            // BuildTutorial reads ButtonLeft and ButtonRight, so both must already be assigned.
            gameplay.Tutorial = BuildTutorial(canvas, gameplay);
            // Must come after every button, SavePanel, ReplayPanel and Tutorial are assigned,
            // because it hides some of them in replay mode.
            BuildReplayControls(gameplay);
        }

        private static Button Balance(string name, Transform canvas)
        {
            // The label depends only on the name: "<" for ButtonLeft and ">" for any other name.
            // Each balance button also gets a pointer-down handler and a flash.
            var button = Button(name, canvas, name == "ButtonLeft" ? "<" : ">");
            button.gameObject.AddComponent<ButtonPointerDownHandler>();
            button.gameObject.AddComponent<ButtonFlash>();
            return button;
        }

        private static GameObject Notice(string name, Transform canvas, string text)
        {
            // A panel holding one text named after it plus "Text", e.g. LevelAchievedText; it
            // stays inactive until the game shows it.
            var notice = Panel(name, canvas);
            Text(name + "Text", notice.transform, text);
            notice.SetActive(false);
            return notice;
        }

        // The score bar (name, speed, distance, total, the hill's records), the judges' marks, the wind and the
        // traffic light.
        private static HUDManager BuildHud(Transform canvas)
        {
            var hud = Node("HUD", canvas).AddComponent<HUDManager>();
            var bar = Panel("ScoreBar", hud.transform).transform;
            // The score bar is the only entry in the HUD's panels array.
            hud.panels = new[] { bar.gameObject };
            hud.nameText = Text("Name", bar);
            hud.speedText = Text("Speed", bar);
            // The speed text, the judges' panel and the wind panel all start hidden.
            hud.speedText.gameObject.SetActive(false);
            hud.distanceText = Text("Distance", bar);
            hud.totalText = Text("Total", bar);
            hud.recordsText = Text("Records", bar);
            hud.judgesPanel = Panel("Judges", bar);
            hud.judgesPanel.SetActive(false);
            // Exactly five mark texts, named MarksA to MarksE: for i from 0 to 4, 'A' + i gives A,
            // B, C, D and E.
            hud.judgeTexts = new Text[5];
            for (int i = 0; i < 5; i++)
            {
                hud.judgeTexts[i] = Text("Marks" + (char)('A' + i), hud.judgesPanel.transform);
            }

            hud.windPanel = Node("WindPanel", hud.transform);
            hud.windPanel.SetActive(false);
            // The wind indicator is an Image node inside the wind panel, and its speed text is a
            // sibling under the same panel.
            var wind = Node("Wind", hud.windPanel.transform, typeof(Image)).AddComponent<WindBehavior>();
            wind.WindSpeedText = Text("WindSpeed", hud.windPanel.transform);

            var lights = Node("TrafficLight", hud.transform).AddComponent<TrafficLightManager>();
            lights.GreenLight = Light("GreenLight", lights.transform, Color.green);
            lights.RedLight = Light("RedLight", lights.transform, Color.red);
            lights.CounterText = Text("Counter", lights.transform);
            return hud;
        }

        private static Image Light(string name, Transform parent, Color on)
        {
            var light = Node(name, parent, typeof(Image));
            // The colour list puts black first and the lit colour second, e.g. black and green for
            // GreenLight.
            light.AddComponent<ImageColorChanger>().Colors = new[] { Color.black, on };
            return light.GetComponent<Image>();
        }

        // The coach's panel: tapping it moves the tutorial on (tap Tutorial).
        private static Tutorial BuildTutorial(Transform canvas, Gameplay gameplay)
        {
            var panel = Panel("Tutorial", canvas).transform;
            var tutorial = panel.gameObject.AddComponent<Tutorial>();
            tutorial.ButtonLeft = gameplay.ButtonLeft;
            tutorial.ButtonRight = gameplay.ButtonRight;
            // The swipe area flashes like the balance buttons and starts hidden.
            tutorial.ButtonSwipeArea = Button("SwipeArea", panel, "");
            tutorial.ButtonSwipeArea.gameObject.AddComponent<ButtonFlash>();
            tutorial.ButtonSwipeArea.gameObject.SetActive(false);
            tutorial.Coarch = Panel("Coach", panel);
            tutorial.Bubble = Panel("Bubble", panel);
            Text("BubbleText", tutorial.Bubble.transform);
            tutorial.AnimationPanel = Panel("AnimationPanel", panel);
            tutorial.SwipeAnimator = Node("SwipeAnimation", tutorial.AnimationPanel.transform).AddComponent<Animator>();
            tutorial.AnimationPanel.SetActive(false);
            foreach (var name in new[] { "TooltipBar", "TooltipWind", "TooltipTrafficLight", "TooltipControls" })
            {
                var tooltip = Panel(name, panel);
                tooltip.SetActive(false);
                // Each tooltip is assigned by reflection to the public Tutorial field with the
                // same name, so these strings must match the field names exactly; GetField returns
                // null for a name that is not a public field.
                typeof(Tutorial).GetField(name).SetValue(tutorial, tooltip);
            }
            return tutorial;
        }
    }
}
