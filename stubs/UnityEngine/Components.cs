// Stand-in for the Unity engine API: Camera, Canvas, CanvasGroup, renderers, audio, Animator with its
// StateMachineBehaviours, and RectTransformUtility. Nothing is drawn or played; the state is kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        /// <summary>
        /// Always true and read-only; Unity's camera can switch to perspective.
        /// </summary>
        public bool orthographic => true;
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// A zero-size box at the object's position, not the bounds of anything drawn.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;

        // The sprite's rectangle of the given size around the object, turned and scaled with it.
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(new Vector3(-size.x / 2, -size.y / 2)), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(new Vector3(size.x / 2, -size.y / 2)));
                b.Encapsulate(transform.TransformPoint(new Vector3(-size.x / 2, size.y / 2)));
                b.Encapsulate(transform.TransformPoint(new Vector3(size.x / 2, size.y / 2)));
                return b;
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public float dopplerLevel { get; set; } = 1;

        public void Play()
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1;
    }

    /// <summary>Nothing is drawn, so a screenshot is a blank 1x1 PNG.</summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            System.IO.File.WriteAllBytes(filename, System.Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // SetTrigger enters the next state in the following frame: the attached behaviours' OnStateEnter runs then.
    public class Animator : Behaviour
    {
        internal static readonly List<Animator> triggered = new List<Animator>();
        private List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        // Not Unity API: scene builders attach the behaviours that the animator controller holds in Unity.
        public void AddBehaviour(StateMachineBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return behaviours.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Does nothing: no state is entered and no behaviour's OnStateEnter runs, unlike Unity.
        /// </summary>
        public void Play(string stateName)
        {
        }

        public void SetTrigger(string name)
        {
            if (!triggered.Contains(this)) triggered.Add(this);
        }

        internal static void Update()
        {
            foreach (var a in triggered.ToArray())
            {
                if (a.destroyed) triggered.Remove(a);
                if (a.destroyed || !a.isActiveAndEnabled) continue;
                triggered.Remove(a);
                foreach (var b in a.behaviours.ToArray())
                {
                    try
                    {
                        b.OnStateEnter(a, new AnimatorStateInfo(), 0);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            // Returns the world point unchanged, ignoring the camera; Unity projects it to screen
            // pixels.
            return worldPoint;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Subtracts the rectangle's position, ignoring its rotation, scale and the camera, and
            // always returns true; Unity returns false when the point cannot reach the rectangle's
            // plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
