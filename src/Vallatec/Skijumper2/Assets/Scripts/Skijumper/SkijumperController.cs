/*
 * Turns touch and mouse input into commands for the scene's ski jumper each frame. Update drops
 * input during replay, while the tutorial runs or over UI, then HandleTouchInput and
 * HandleMouseInput read the jumper's state and pick a gesture. A tap or press starts the run from
 * Wait, a fast long swipe launches from Sliding, a tap or release lands in Flying and a double tap
 * triggers a telemark. Both input paths share the start point, start time, tap and swipe flags.
 * Balance reuses them to turn finger distance, swipe direction or the horizontal axis into
 * fly-angle or landing-balance corrections.
 */
using System;
using Vallatec.Skijumper2.Assets.Scripts.Controllers;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Controller;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    [RequireComponent(typeof(SkijumperGameObject))]
    public class SkijumperController : BaseController
    {
        /// <summary>
        /// Longest gap in seconds between releasing and pressing the mouse button again that still
        /// counts as a double tap; only the mouse path reads it, while the touch path relies on
        /// Touch.tapCount.
        /// </summary>
        public float doubleTabDelay = 0.1f;
        public bool preventSwipeInStart = true;
        
        // Variables used to calculate swipe gesture
        private float minSwipeDist = 50.0f; // Threshold distance to recognize a swipe as valid
        /// <summary>
        /// Both limits are replaced from the settings service in Awake, so these initial values
        /// only hold until then.
        /// </summary>
        private float maxSwipeTime = 0.5f; // Maximum time to recognize a swipe as valid
        
        /// <summary>
        /// Where the current swipe or press began, in screen pixels; balancing also measures the
        /// finger's distance from this point.
        /// </summary>
        private Vector2 movementStartPos = Vector2.zero;
        /// <summary>
        /// Time.time at that start; IsSwipe and the mouse slide check compare the elapsed time with
        /// maxSwipeTime.
        /// </summary>
        private float movementStartTime;

        // Skijumper
        private SkijumperGameObject Skijumper;
        /// <summary>
        /// Mouse path only: Time.time of the frame the button was first seen up, so the next press
        /// can measure the gap for a double tap.
        /// </summary>
        private float timeTap;
        /// <summary>
        /// Shared flag with two meanings: on touch it is set when a touch ends without qualifying
        /// as a swipe, on mouse it is set while the button is up and cleared on the next press.
        /// </summary>
        private bool isTap = false;
        private ISettingsService settings;
        /// <summary>
        /// Set only by the touch path when a swipe ends, and reset to None on a new touch, a tap or
        /// ResetTouches; balancing reads it until then.
        /// </summary>
        private SwipeDirection swipeDirection;
        /// <summary>
        /// True from the start of a touch or mouse press until a cancel or reset; a precondition of
        /// a swipe, not proof of one.
        /// </summary>
        private bool isSwipe;

        /// <summary>
        /// The jumper is located by searching the scene rather than read from this object, and a
        /// missing one throws, so later code uses Skijumper without null checks.
        /// </summary>
        private void Awake()
        {
            settings = GameManager.Instance().SettingsService;

            minSwipeDist = settings.MinimumSwipeDistance;
            maxSwipeTime = settings.MaxSwipeTime;

            Skijumper = FindObjectOfType<SkijumperGameObject>();
            if (Skijumper == null)
            {
                Debug.LogError("Skijumper prefab not found! Fatal error!");
                throw new Exception("Skijumper prefab not found! Fatal error!");
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Deactivate input in Replay Mode
            if (GameManager.Instance().GameType == Entities.GameType.Replay) return;
            if (Tutorial.TutorialRunning) return;
            // Input over a UI element is ignored so that pressing buttons does not also steer the
            // jumper.
            if (IsPointerOverUIObject()) return;

            // Handle screen touches.
            if (Input.touchSupported)
            {
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    HandleTouchInput();
                }
            }

            // Mouse
            if (Input.mousePresent)
            {
                // Touch and mouse are checked independently, so on a device that reports both,
                // both handlers may run in the same frame and share the tap and swipe flags.
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    HandleMouseInput();
                }
            }

        }

        private void OnApplicationFocus(bool focus)
        {
            ResetTouches();
        }

        private void OnApplicationPause(bool pause)
        {
            ResetTouches();
        }

        /// <summary>
        /// Called when focus changes or the app pauses, so an interrupted touch is not finished as
        /// a tap or swipe on return; start position and time are left as they were.
        /// </summary>
        private void ResetTouches()
        {
            isTap = false;
            isSwipe = false;
            swipeDirection = SwipeDirection.None;
        }

        /// <summary>
        /// Runs only while exactly one finger is down, so the loop visits a single touch. The first
        /// switch updates the gesture flags from the touch phase, and the second acts on them by
        /// jumper state on every frame the touch lasts, not only when it ends.
        /// </summary>
        private void HandleTouchInput()
        {
            if (Input.touchCount == 1)
            {
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    // Moved has no case, so dragging leaves the start point and flags unchanged.
                    switch (Input.touches[i].phase)
                    {
                        case TouchPhase.Began:
                            // The swipe is measured from the first contact to release, so moves do
                            // not reset the start point; a new touch clears the tap flag left by the
                            // previous one.
                            isSwipe = true;
                            isTap = false;
                            movementStartPos = Input.touches[i].position;
                            movementStartTime = Time.time;
                            swipeDirection = SwipeDirection.None;
                            break;
                        case TouchPhase.Stationary:
                            isTap = false;
                            break;
                        case TouchPhase.Canceled:
                            // After a cancel both IsSwipe and IsTap fail until the next touch
                            // begins.
                            isSwipe = false;
                            isTap = false;
                            break;
                        case TouchPhase.Ended:
                            // Time and distance are measured from the Began frame to the release.
                            if (IsSwipe(Input.touches[i]))
                            {
                                Vector2 swipe = Input.touches[i].position - movementStartPos;
                                Vector2 dominantAxis = Vector2.zero;
                                // The larger absolute component picks the axis and a tie goes to
                                // the vertical one; for example a swipe of (80, -30) gives
                                // dominantAxis (1, 0) and Right, while (-20, 60) gives (0, 1) and
                                // Up.
                                if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                                {
                                    dominantAxis = Vector2.right * Mathf.Sign(swipe.x);
                                }
                                else
                                {
                                    dominantAxis = Vector2.up * Mathf.Sign(swipe.y);
                                }
                                
                                // Mathf.Sign never returns 0, so dominantAxis always has one
                                // component of magnitude 1 and the other 0, and only one of the
                                // two blocks assigns the direction.
                                if (dominantAxis.x != 0)
                                {
                                    if (dominantAxis.x > 0)
                                    {
                                        swipeDirection = SwipeDirection.Right;
                                    }
                                    else
                                    {
                                        swipeDirection = SwipeDirection.Left;
                                    }
                                }

                                if (dominantAxis.y != 0)
                                {
                                    if (dominantAxis.y > 0)
                                    {
                                        swipeDirection = SwipeDirection.Up;
                                    }
                                    else
                                    {
                                        swipeDirection = SwipeDirection.Down;
                                    }
                                }
                            }
                            else
                            {
                                // A short or slow touch counts as a tap, and clearing the
                                // direction stops balancing from reusing the last swipe.
                                isTap = true;
                                swipeDirection = SwipeDirection.None;
                            }

                            break;
                    }


                    // Runs for every phase, so state actions can also fire while the finger is
                    // still down.
                    switch (Skijumper.SkijumperState)
                    {
                        case Entities.Skijumper.SkijumperState.BothFeet:
                            // Requires isTap, which is set only on the Ended frame and cleared by
                            // the next Began, so the telemark fires when a second tap ends without
                            // being a swipe.
                            if (Input.touches[i].tapCount == 2 && isTap)
                            {
                                Skijumper.Telemark();
                            }

                            Balance();
                            break;
                        case Entities.Skijumper.SkijumperState.Flying:
                            // Check landing gesture
                            if (!IsSwipe(Input.touches[i]))
                            {
                                // Unlike the BothFeet case, a tap count of 2 triggers the telemark
                                // here without checking isTap, so it is not tied to the frame the
                                // touch ends.
                                if (Input.touches[i].tapCount == 2)
                                {
                                    Skijumper.Telemark();
                                }
                                else if (IsTap(Input.touches[i]))
                                {
                                    // A single completed tap lands the jumper on both feet.
                                    Skijumper.BothFeet();
                                }
                            }

                            // Check for balancing Gesture
                            else
                            {
                                // Reached only while the finger is past minSwipeDist within
                                // maxSwipeTime of touching down; swipeDirection stays None until
                                // the touch ends, so touch balancing here acts on the frame the
                                // swipe ends.
                                Balance();
                            }

                            break;
                        case Entities.Skijumper.SkijumperState.Sliding:
                            // Check flying gesture
                            if (IsSwipe(Input.touches[i]) && swipeDirection != SwipeDirection.None)
                            {
                                Vector2 swipe =  Input.touches[i].position - movementStartPos;
                                HandleJump(swipe);
                            }

                            break;
                        case Entities.Skijumper.SkijumperState.Jump:
                            break;
                        case Entities.Skijumper.SkijumperState.Telemark:
                        case Entities.Skijumper.SkijumperState.Fallen:

                            Balance();
                            break;
                        case Entities.Skijumper.SkijumperState.Completed:
                            break;
                        case Entities.Skijumper.SkijumperState.DNS:
                            break;
                        case Entities.Skijumper.SkijumperState.Wait:
                            // The run starts when a touch ends as a single tap.
                            if (IsTap(Input.touches[i]) && !IsSwipe(Input.touches[i]))
                            {
                                Skijumper.Sliding();
                            }
                            break;
                        default:
                            throw new Exception(
                                "Unknown state" + Skijumper.SkijumperState
                            );
                    }
                }
            }
        }

        /// <summary>
        /// A touch is a swipe only if it is tracked as one, began less than maxSwipeTime seconds
        /// ago, lies more than minSwipeDist pixels in a straight line from its start, is the only
        /// touch and is not already a tap. With limits of 50 and 0.5, 70 pixels in 0.3 seconds
        /// qualifies; 40 pixels, or 70 pixels after 0.6 seconds, does not, so the touch ends as a
        /// tap.
        /// </summary>
        private bool IsSwipe(Touch touch)
        {
            float deltaTime = (Time.time - movementStartTime);
            float deltaDistance = (touch.position - movementStartPos).magnitude;
            bool result = isSwipe &&
                          deltaTime < maxSwipeTime &&
                          deltaDistance > minSwipeDist &&
                          Input.touchCount == 1 &&
                          !isTap;
            return result;
        }

        /// <summary>
        /// A tap must have been recorded on release, be the first in its sequence and happen while
        /// no UI element is selected.
        /// </summary>
        private bool IsTap(Touch touch)
        {
            return isTap
                   && touch.tapCount == 1
                   && EventSystem.current.currentSelectedGameObject == null
                ;
        }
        
        
        /// <summary>
        /// Mouse gestures follow button state each frame instead of touch phases: GetMouseButton is
        /// true while held, GetMouseButtonDown and GetMouseButtonUp only on the press and release
        /// frames.
        /// </summary>
        private void HandleMouseInput()
        {
            if (Input.mousePresent)
            {
                switch (Skijumper.SkijumperState)
                {
                    case Entities.Skijumper.SkijumperState.BothFeet:

                        // The first held frame after a release consumes isTap and compares the gap
                        // since release with doubleTabDelay; with 0.1, a release at 2.00 s and a
                        // press at 2.08 s give 0.08 and a telemark.
                        if (Input.GetMouseButton(0) && EventSystem.current.currentSelectedGameObject == null)
                        {
                            if (isTap)
                            {
                                isTap = false;
                                // Check double tap
                                var delta = Time.time - timeTap;
                                if (delta < doubleTabDelay)
                                {
                                    Skijumper.Telemark();
                                }
                            }
                        }
                        else if (!isTap)
                        {
                            // This branch also runs when the button is held while a UI element is
                            // selected; its first frame stamps timeTap and arms isTap, which stays
                            // set until the next press.
                            timeTap = Time.time;
                            isTap = true;
                        }

                        Balance();

                        break;
                    case Entities.Skijumper.SkijumperState.Flying:


                        //Check landing gesture
                        if (Input.GetMouseButton(0))
                        {
                            // Each held frame restarts the start point and time, so in flight the
                            // mouse start follows the cursor.
                            isSwipe = true;
                            movementStartPos = Input.mousePosition;
                            movementStartTime = Time.time;
                            if (isTap)
                            {
                                isTap = false;
                                // Check double tap
                                var delta = Time.time - timeTap;
                                if (delta < doubleTabDelay)
                                {
                                    Skijumper.Telemark();
                                }
                            }
                        }
                        else if (!isTap)
                        {
                            timeTap = Time.time;
                            isTap = true;
                        }

                        if (Input.GetMouseButtonUp(0) && EventSystem.current.currentSelectedGameObject == null)
                        {
                            // Any release with nothing selected lands the jumper, however short
                            // the press was.
                            Skijumper.BothFeet();
                        }
                       

                        //Check for balancing gesture
                        Balance();
                        break;
                    case Entities.Skijumper.SkijumperState.Sliding:
                        if (
                            Input.GetMouseButtonDown(0)&& EventSystem.current.currentSelectedGameObject == null
                        )
                        {
                            // The start point is taken on the press, so distance is measured from
                            // there to the cursor at release.
                            isSwipe = true;
                            movementStartPos = Input.mousePosition;
                            movementStartTime = Time.time;
                        }

                        float deltaTime = (Time.time - movementStartTime);
                        float deltaDistance = Vector3.Distance(Input.mousePosition, movementStartPos);
                        // Take-off needs a release within maxSwipeTime of the press and further
                        // than minSwipeDist from it.
                        if (Input.GetMouseButtonUp(0) && isSwipe == true &&
                            deltaTime < maxSwipeTime && deltaDistance > minSwipeDist)
                        {
                            // Only x and y of the mouse position are used; pressing at (100, 200)
                            // and releasing at (180, 230) in time gives (80, 30), whose length of
                            // about 85 exceeds an initial minSwipeDist of 50.
                            Vector2 swipe = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - movementStartPos;
                            HandleJump(swipe);
                            // Draws the swipe in magenta in the Scene view for five seconds.
                            Debug.DrawLine(new Vector3(movementStartPos.x, movementStartPos.y), Input.mousePosition,
                                Color.magenta, 5.0f);
                        }

                        break;
                    case Entities.Skijumper.SkijumperState.Jump:
                        break;
                    case Entities.Skijumper.SkijumperState.Telemark:
                    case Entities.Skijumper.SkijumperState.Fallen:
                        Balance();
                        break;
                    case Entities.Skijumper.SkijumperState.Completed:
                        break;
                    case Entities.Skijumper.SkijumperState.DNS:
                        break;
                    case Entities.Skijumper.SkijumperState.Wait:
                        // Unlike touch, holding the button on any frame starts the run, with no
                        // tap test.
                        if (Input.GetMouseButton(0) && EventSystem.current.currentSelectedGameObject == null)
                        {
                            Skijumper.Sliding();
                        }
                        break;
                    default:
                        throw new Exception(
                            "Unknown state" + Skijumper.SkijumperState
                        );
                }
            }
        }

        /// <summary>
        /// Passes the raw swipe vector in screen pixels to the jumper; the parameter is a Vector2
        /// and hides the enum field of the same name.
        /// </summary>
        private void HandleJump(Vector2 swipeDirection)
        {
           Skijumper.Fly(swipeDirection);
        }


        /// <summary>
        /// Telemark and BothFeet get landing balance; every other state that calls this, such as
        /// Flying and Fallen, gets flight balance.
        /// </summary>
        private void Balance()
        {
            if (Skijumper.SkijumperState != Entities.Skijumper.SkijumperState.Telemark &&
                Skijumper.SkijumperState != Entities.Skijumper.SkijumperState.BothFeet)
            {
                HandleFlyBalancing();
            }
            else
            {
                HandleLandingBalancing();
            }
            
        }

        /// <summary>
        /// With a finger down, the correction is its distance from movementStartPos times
        /// Time.deltaTime; 100 pixels at 60 frames per second gives about 1.67 per frame. Left or
        /// Up leans left, Right or Down leans right, and None applies nothing. The return skips the
        /// keyboard while any finger is down; otherwise the axis or a leftover direction gives a
        /// step of 1, and the left test wins when both sides apply.
        /// </summary>
        private void HandleLandingBalancing()
        {
            #region Touch

            if (Input.touchSupported || Input.multiTouchEnabled)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.touches[0];
                    var movementDelta = (touch.position - movementStartPos).magnitude * Time.deltaTime;
                    if (swipeDirection == SwipeDirection.Left || swipeDirection == SwipeDirection.Up)
                    {
                        Skijumper.LandingBalanceLeft(movementDelta);
                    }
                    else if (swipeDirection == SwipeDirection.Right || swipeDirection == SwipeDirection.Down)
                    {
                        Skijumper.LandingBalanceRight(movementDelta);
                    }

                    return;
                }
            }

            #endregion
            
            #region Keyboard

            var axisValueH = Input.GetAxis("Horizontal");
            if (axisValueH < 0 || swipeDirection == SwipeDirection.Left || swipeDirection == SwipeDirection.Up)
            {
                // Left keys
                Skijumper.LandingBalanceLeft(1f);
            }
            else if (axisValueH > 0 || swipeDirection == SwipeDirection.Right || swipeDirection == SwipeDirection.Down)
            {
                // Right keys
                Skijumper.LandingBalanceRight(1f);
           }

            #endregion
            
        }

        /// <summary>
        /// Same scheme as HandleLandingBalancing, but corrections go through BalanceLeft and
        /// BalanceRight to change the flight angle.
        /// </summary>
        private void HandleFlyBalancing()
        {
            #region Touch

            if (Input.touchSupported || Input.multiTouchEnabled)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.touches[0];
                    var movementDelta = (touch.position - movementStartPos).magnitude * Time.deltaTime;
                    if (swipeDirection == SwipeDirection.Left || swipeDirection == SwipeDirection.Up)
                    {
                        BalanceLeft(movementDelta);
                    }
                    else if (swipeDirection == SwipeDirection.Right || swipeDirection == SwipeDirection.Down)
                    {
                        BalanceRight(movementDelta);
                    }

                    return;
                }
            }

            #endregion
            
            #region Keyboard

            var axisValueH = Input.GetAxis("Horizontal");
            if (axisValueH < 0 || swipeDirection == SwipeDirection.Left || swipeDirection == SwipeDirection.Up)
            {
                // Left keys
                BalanceLeft(1f);
            }
            else if (axisValueH > 0 || swipeDirection == SwipeDirection.Right || swipeDirection == SwipeDirection.Down)
            {
                // Right keys
                BalanceRight(1f);
            }

            #endregion
        }

        /// <summary>
        /// Leaning left raises the fly angle and leaning right lowers it; both are public, so other
        /// callers can steer with their own delta.
        /// </summary>
        public void BalanceLeft(float delta)
        {
            Skijumper.IncreaseFlyAngle(delta);
        }

        public void BalanceRight(float delta)
        {
            Skijumper.DecreaseFlyAngle(delta);
        }
    }
}
