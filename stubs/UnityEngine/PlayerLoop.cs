// Stand-in for the Unity player (not Unity API): the entry points the host and the tests drive.
//   Reset(dataDir)             destroy every object, reset time, input, PlayerPrefs cache, EventSystem, Errors;
//                              dataDir (if given) becomes Application.persistentDataPath. Scene builders stay.
//   DataPath                   get/set Application.persistentDataPath (the folder is created).
//   RegisterScene(name, build) build creates the scene's objects; Awake/OnEnable run after it returns.
//   LoadScene(name)            load now: destroy the scene's objects (not DontDestroyOnLoad ones), run the builder.
//                              SceneManager.LoadScene from game code loads at the end of the current frame.
//   Build(action)              create objects with the lifecycle held until action returns (tests).
//   NewPrefab(name)            a GameObject outside the scene (no lifecycle, not found) to Instantiate.
//   RunFrame(), Run(seconds)   frames of 1/60 s: Start, FixedUpdate + Physics2D.Simulate per fixed step,
//                              Update, animator triggers, coroutines, destroys, a requested scene load.
//   Click(name), Type(name, text) (also a slider's value or a dropdown's option), Key(key), Hold(name, seconds), Tap([name]), Swipe(dir)   user input, then frames;
//                              Click/Type/Hold return false when the control is not interactable and throw
//                              when no active, visible object has that name.
//   Show()                     the visible texts and controls of the active screen, one line each, and the
//                              header and rows of each visible table (SLS.Widgets.Table).
//   Pause(bool), Focus(bool), Quit()   OnApplicationPause/Focus/Quit to every behaviour; Quit saves PlayerPrefs.
//   Errors, OpenedUrls, QuitRequested, ActiveScene, Offline (the host's --offline, for Play Games)
//   Mouse                      taps and swipes come from a mouse on a desktop (no touch screen), not a finger; Reset clears it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60f;
        public static readonly Vector2 ScreenSize = new Vector2(1280, 720);
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static bool Offline { get; set; }
        public static bool Mouse { get; set; }
        public static string ActiveScene { get; private set; } = "";

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pendingScene;
        private static float fixedAccumulator;
        private static float lastTapEnd = -1;
        private static int lastTapCount;

        public static string DataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; }
        }

        public static void Reset(string dataDir = null)
        {
            foreach (var g in Engine.objects.Where(g => g.parent == null).ToList()) Engine.DestroyNow(g);
            Engine.objects.Clear();
            Engine.pendingDestroy.Clear();
            Engine.coroutines.Clear();
            Animator.triggered.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            EventSystem.current = null;
            EventSystem.pointerOver = null;
            Errors.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            ActiveScene = "";
            pendingScene = null;
            fixedAccumulator = 0;
            lastTapEnd = -1;
            Mouse = false;
            if (dataDir != null) DataPath = dataDir;
        }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        public static void LoadScene(string name)
        {
            pendingScene = null;
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because no builder is registered for it");
                return;
            }
            foreach (var g in Engine.SceneObjects().Where(g => g.parent == null && !g.keepOnLoad).ToList()) Engine.DestroyNow(g);
            Engine.objects.RemoveAll(g => g.Root.isAsset);
            ActiveScene = name;
            Engine.Build(build);
            SceneManagement.SceneManager.RaiseSceneLoaded(name);
        }

        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name) { isAsset = true };
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDelta = FrameTime;
            Time.unscaled += FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.frameTime += Time.frameDelta;
            Engine.RunStarts();
            fixedAccumulator += Time.frameDelta;
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedStepTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    foreach (var mb in Engine.Behaviours().Where(Engine.Live)) Engine.Send(mb, "FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            foreach (var mb in Engine.Behaviours())
            {
                Engine.Start(mb);
                if (Engine.Live(mb)) Engine.Send(mb, "Update");
            }
            Animator.Update();
            Engine.RunCoroutines();
            Input.EndFrame();
            Engine.FlushDestroyed();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) RunFrame();
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        public static void Focus(bool focused)
        {
            Broadcast("OnApplicationFocus", focused);
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        private static void Broadcast(string message, object value)
        {
            foreach (var mb in Engine.Behaviours().Where(Engine.Live))
            {
                if (value == null) Engine.Send(mb, message);
                else Engine.Send(mb, message, value);
            }
        }

        private static bool Visible(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            for (var g = go; g != null; g = g.parent)
            {
                var canvas = g.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
                // A panel slid off the screen by its anchors.
                if (g.transform is RectTransform r && (r.anchorMax.x <= 0.001f || r.anchorMin.x >= 0.999f)) return false;
            }
            return true;
        }

        public static GameObject FindVisible(string name)
        {
            var found = Engine.SceneObjects().Where(g => g.name == name && Visible(g)).ToList();
            var go = found.FirstOrDefault(g => g.GetComponent<IEventSystemHandler>() != null) ?? found.FirstOrDefault();
            if (go == null) throw new InvalidOperationException("No active object named '" + name + "'");
            return go;
        }

        private static bool Interactable(GameObject go)
        {
            var s = go.GetComponent<Selectable>();
            return s == null || s.isActiveAndEnabled && s.IsInteractable();
        }

        private static PointerEventData Press(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current);
            EventSystem.pointerOver = go;
            ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter(d));
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            return data;
        }

        private static void Release(GameObject go, PointerEventData data)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
            ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
            ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
            EventSystem.pointerOver = null;
        }

        public static bool Click(string name)
        {
            return Hold(name, 0);
        }

        public static bool Hold(string name, float seconds)
        {
            var go = FindVisible(name);
            bool interactable = Interactable(go);
            var data = Press(go);
            Run(seconds);
            Release(go, data);
            RunFrame();
            return interactable;
        }

        public static bool Type(string name, string text)
        {
            var go = FindVisible(name);
            var field = go.GetComponent<InputField>();
            if (field == null && go.GetComponent<Slider>() == null && go.GetComponent<Dropdown>() == null) throw new InvalidOperationException("'" + name + "' is not an input field, slider or dropdown");
            if (!Interactable(go)) return false;
            try
            {
                if (field != null)
                {
                    field.text = text;
                    field.onEndEdit.Invoke(field.text);
                }
                else if (go.GetComponent<Slider>() is Slider slider)
                {
                    slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    var dropdown = go.GetComponent<Dropdown>();
                    int index = dropdown.options.FindIndex(o => o.text == text);
                    dropdown.value = index >= 0 ? index : throw new ArgumentException("'" + name + "' has no option '" + text + "'");
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            RunFrame();
            return true;
        }

        public static void Key(KeyCode key)
        {
            Input.down.Add(key);
            RunFrame();
        }

        private static void TouchFrame(Vector2 position, Vector2 delta, TouchPhase phase, int tapCount)
        {
            Input.touchList = Mouse ? new Touch[0] : new[] { new Touch { position = position, deltaPosition = delta, phase = phase, tapCount = tapCount } };
            Input.mousePosition = position;
            Input.mouseHeld[0] = phase != TouchPhase.Ended;
            Input.mouseDown[0] = phase == TouchPhase.Began;
            Input.mouseUp[0] = phase == TouchPhase.Ended;
            if (phase == TouchPhase.Began && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null);
            RunFrame();
        }

        // A finger put down and lifted at the screen's centre, or on the named object (the pointer is then over it:
        // its pointer handlers run, and the game sees a touch on UI); taps within half a second count up tapCount.
        public static void Tap(string name = null)
        {
            var go = name == null ? null : FindVisible(name);
            var data = go == null ? null : Press(go);
            int count = Time.realtimeSinceStartup - lastTapEnd < 0.5f ? lastTapCount + 1 : 1;
            var centre = ScreenSize / 2;
            TouchFrame(centre, Vector2.zero, TouchPhase.Began, count);
            TouchFrame(centre, Vector2.zero, TouchPhase.Ended, count);
            Input.touchList = new Touch[0];
            if (go != null) Release(go, data);
            lastTapEnd = Time.realtimeSinceStartup;
            lastTapCount = count;
        }

        // A quick 200-pixel stroke from the screen's centre over two frames, then the finger lifts where it stopped:
        // dir is up, down, left or right.
        public static void Swipe(string dir)
        {
            Vector2 d;
            switch (dir.ToLowerInvariant())
            {
                case "up": d = Vector2.up; break;
                case "down": d = Vector2.down; break;
                case "left": d = Vector2.left; break;
                case "right": d = Vector2.right; break;
                default: throw new ArgumentException("Unknown swipe direction '" + dir + "'");
            }
            var centre = ScreenSize / 2;
            TouchFrame(centre, Vector2.zero, TouchPhase.Began, 1);
            TouchFrame(centre + d * 100, d * 100, TouchPhase.Moved, 1);
            TouchFrame(centre + d * 200, d * 100, TouchPhase.Moved, 1);
            TouchFrame(centre + d * 200, Vector2.zero, TouchPhase.Ended, 1);
            Input.touchList = new Touch[0];
        }

        public static List<string> Show()
        {
            var lines = new List<string>();
            foreach (var root in Engine.SceneObjects().Where(g => g.parent == null)) Describe(root, lines);
            return lines;
        }

        private static void Describe(GameObject go, List<string> lines)
        {
            if (!Visible(go)) return;
            var control = go.GetComponent<Selectable>();
            if (control != null && control.isActiveAndEnabled)
            {
                string state = control is Toggle t ? (t.isOn ? "on" : "off")
                    : control is Slider s ? s.value.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    : control is Dropdown dd ? (dd.value < dd.options.Count ? dd.options[dd.value].text : "")
                    : control is InputField f ? f.text
                    : string.Join(" ", go.GetComponentsInChildren<Text>().Where(t => t.enabled && t.text != "").Select(t => t.text));
                var kind = control.GetType().Name.ToLowerInvariant();
                lines.Add("[" + kind + "] " + go.name + (string.IsNullOrEmpty(state) ? "" : ": " + state) + (Interactable(go) ? "" : " (disabled)"));
                return;
            }
            go.GetComponent<SLS.Widgets.Table.Table>()?.Describe(lines);
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add(text.text);
            foreach (var child in go.children.ToArray()) Describe(child, lines);
        }
    }
}
