using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Controllers
{
    using UnityEngine;

    /// <summary>
    /// Zooms the main camera automatically once a jump starts, and lets pinch or mouse wheel
    /// override that zoom.
    /// </summary>
    public class CameraController : EventHandler
    {
        private bool startAutozoom;
        private bool autoZoomCompleted;

        public float perspectiveZoomSpeed = 0.2f;
        public float orthoZoomSpeed = 0.02f;
        public float MaxZoomOutLevel = 20f;
        public float MinZoomInLevel = 1f;
        public bool autoZoom = true;
        public float autoZoomLevel = 15f;

        private readonly float smooth = 1.5f;

        private void Start()
        {
            startAutozoom = false;
        }

        public override void SubscribeEvents()
        {
            // Subscription is decided by autoZoom when this is called, so turning autoZoom off
            // later leaves the listener attached until UnsubscribeEvents.
            if(autoZoom)
                EventManager.Instance.AddListener<SkijumperStartEvent>(OnSkijumperStart);
        }

        public override void UnsubscribeEvents()
        {
            // Removes the listener whatever autoZoom is now, since a zoom by hand turns it off
            // after the listener was added; removing one that was never added does nothing.
            EventManager.Instance.RemoveListener<SkijumperStartEvent>(OnSkijumperStart);
        }

        private void OnSkijumperStart(SkijumperStartEvent e)
        {
            startAutozoom = true;
        }

        private void Update()
        {
            if(autoZoom && startAutozoom && !autoZoomCompleted)
            {
                // Lerp moves a fixed share of the remaining gap each frame. For example, at 60 fps
                // the share is about 0.025, so from size 5 toward 15 the first frame reaches about
                // 5.25. The steps shrink as the gap closes.
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, autoZoomLevel, Time.deltaTime * smooth);
                
                // Exact float equality means this may take many frames or may never be reached, so
                // the lerp can keep running every frame.
                if(Camera.main.orthographicSize == autoZoomLevel)
                {
                    autoZoomCompleted = true;
                }

            }
            // This overwrites the inspector value every frame, so the wheel step and pinch scaling
            // always use 0.3.
            orthoZoomSpeed = 0.3f;

            if(Input.touchSupported || Input.multiTouchEnabled)
            {
                HandleTouchInput();
            }

            if(Input.mousePresent)
            {
                HandleMouseInput();
            }
        }

        private void HandleMouseInput()
        {
            // Any wheel or pinch input sets autoZoom false, which stops the automatic zoom for
            // good in this instance.
            if (Input.GetAxis("Mouse ScrollWheel") > 0f) // Zoom-In
            {
                autoZoom = false;

                Camera.main.orthographicSize = Mathf.Max(
                    Camera.main.orthographicSize - orthoZoomSpeed,
                    MinZoomInLevel);
            }

            if (Input.GetAxis("Mouse ScrollWheel") < 0f) // Zoom-Out
            {
                autoZoom = false;
                Camera.main.orthographicSize = Mathf.Min(
                                        Camera.main.orthographicSize + orthoZoomSpeed,
                                        MaxZoomOutLevel);
            }
        }

        /// <summary>
        /// Pinch-to-zoom works only with exactly two touches. Fingers moving apart give a negative
        /// difference and shrink the size or view angle, which zooms in.
        /// </summary>
        private void HandleTouchInput()
        {
            // If there are two touches on the device...
            if(Input.touchCount == 2)
            {
                // Not doing autoZoom currently
                autoZoom = false;

                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                // If the camera is orthographic...
                if (Camera.main.orthographic)
                {
                    // ... change the orthographic size based on the change in distance between the touches.
                    Camera.main.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

                    // Keep the orthographic size between the zoom limits.
                    Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, MinZoomInLevel);
                    // The size is clamped to the range MinZoomInLevel to MaxZoomOutLevel, the same
                    // limits the mouse wheel uses.
                    Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, MaxZoomOutLevel);
                }
                else
                {
                    // Otherwise change the field of view based on the change in distance between the touches.
                    Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

                    // Clamp the field of view to make sure it's between 0 and 180.
                    Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 0.1f, 179.9f);
                }
            }
        }
    }
}
