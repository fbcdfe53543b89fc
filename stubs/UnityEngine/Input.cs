// Stand-in for the Unity engine API: Time on simulated time, and Input whose state the host sets through
// PlayerLoop (keys, touches, and the mouse button and position a touch gives), as on a phone: no mouse, no axes;
// with PlayerLoop.Mouse, as on a desktop: a mouse and no touch screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameTime, frameDelta, unscaled, unscaledDelta, fixedStepTime;
        internal static bool inFixedStep;
        private static float scale = 1;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Fixed at 0.02 with no setter, so the fixed step cannot be changed in this stub. In
        /// Unity, fixedDeltaTime defaults to 0.02 and can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float time => inFixedStep ? fixedStepTime : frameTime;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float realtimeSinceStartup => unscaled;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            frameTime = frameDelta = unscaled = unscaledDelta = fixedStepTime = 0;
            inFixedStep = false;
            scale = 1;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static bool mousePresent => PlayerLoop.Mouse;
        public static bool touchSupported => !PlayerLoop.Mouse;
        public static bool multiTouchEnabled => !PlayerLoop.Mouse;

        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        /// <summary>
        /// GetAxis and GetAxisRaw return 0 for every name, known or not. Unity reads the configured
        /// axis and throws an ArgumentException for a name that is not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) => 0;
        public static float GetAxisRaw(string axisName) => 0;

        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) mouseHeld[i] = false;
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
