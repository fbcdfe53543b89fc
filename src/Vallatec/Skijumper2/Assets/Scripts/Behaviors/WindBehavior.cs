/*
 * Drives a wind arrow on the UI and the hill's 2D area effector that pushes the jumper. In live
 * play, FixedUpdate periodically draws a random target direction, strength and duration. It then
 * eases the current direction toward that target and applies the result to the arrow, the effector
 * and a speed label. Once the jumper has started, each new wind is raised as a replay event
 * carrying a full snapshot. During replay playback the random generator does not run; state is
 * restored from recorded wind events instead, and the replay speed factor scales the motion.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;
using System;
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Behaviors
{
    [RequireComponent(typeof(Image))]
    public class WindBehavior : ReplayEventManager
    {
        /// <summary>
        /// Only z is used as the direction, and x and y are zeroed after every change. OnEnable
        /// replaces this 180 start value with TargetWindDirection.
        /// </summary>
        public Vector3 CurrentWindDirection = new Vector3(0.0f, 0.0f, 180.0f);
        public Vector3 TargetWindDirection;

        /// <summary>
        /// Strength multiplier, drawn between 1 and 1.05. A value of 1 means no wind, so the arrow
        /// scale and the displayed speed are both derived from WindVariance minus 1.
        /// </summary>
        public float WindVariance = 1;

        /// <summary>
        /// Seconds the current target lasts before a new one is drawn. Zero makes the next live
        /// FixedUpdate draw a new wind at once.
        /// </summary>
        public float WindTime;
        public float MinWindChangeTime;
        public float MaxWindChangeTime = 10;

        public float MaxWind = 4;

        /// <summary>
        /// Seconds since the last new wind, compared against WindTime.
        /// </summary>
        public float CurrentWindTime;

        /// <summary>
        /// Passed to Vector3.RotateTowards as the limit on magnitude change. It is redrawn between
        /// 0.1 and 0.5 for each new wind.
        /// </summary>
        private float _stepSpeed = 1;

        public Text WindSpeedText;

        private Image _texture;
        private AreaEffector2D _flyAreaAffector;

        private bool _started;
        private bool _skijumperStarted;

        IReplayService<Rigidbody2D> replayService ;

        /// <summary>
        /// Accumulates frame time between arrow rotations while a replay plays.
        /// </summary>
        private float replayRotateTimer;

        private void Awake()
        {
            _texture = GetComponent<Image>();
            _flyAreaAffector = GameObject.FindGameObjectWithTag(Tags.Hill).GetComponentInChildren<AreaEffector2D>();
            replayService = GameManager.Instance().ReplayService;

            if (_flyAreaAffector == null)
            {
                Debug.LogError("Unable to find GameObject FlyAreaEffector");
            }
            
        }

        private void OnEnable()
        {
            base.OnEnable();

            // Snapping current to target stops the arrow from sweeping from a stale angle.
            // WindTime zero makes the first live step draw a fresh wind.
            CurrentWindDirection = this.TargetWindDirection;
            WindTime = 0;

            UpdateWindDirection(1.0f);
        }

        public override void SubscribeEvents()
        {

            EventManager.Instance.AddListener<LevelStartedEvent>(OnLevelStart);
            EventManager.Instance.AddListener<SkijumperStartEvent>(OnSkijumperStarted);
            EventManager.Instance.AddListener<LevelCompletedEvent>(OnLevelCompleted);

            base.SubscribeEvents();
        }

        public override void UnsubscribeEvents()
        {

            EventManager.Instance.RemoveListener<LevelStartedEvent>(OnLevelStart);
            EventManager.Instance.RemoveListener<SkijumperStartEvent>(OnSkijumperStarted);
            EventManager.Instance.RemoveListener<LevelCompletedEvent>(OnLevelCompleted);

            base.UnsubscribeEvents();
        }

        private void OnLevelStart(LevelStartedEvent e)
        {
            this._started = true;
            gameObject.SetActive(true);

            // With WindTime at zero, the first FixedUpdate after the level starts immediately
            // draws a fresh wind.
            WindTime = 0;
        }

        private void OnSkijumperStarted(SkijumperStartEvent e)
        {
            Debug.Log("WindBehaviour SkijumperStartedEvent");
            _skijumperStarted = true;

            // Raises the wind as it stands when the jump begins, so playback has a starting
            // snapshot before the next change.
            RaiseNewWindEvent();
        }

        private void OnLevelCompleted(LevelCompletedEvent e)
        {
            // Deactivating keeps FixedUpdate from driving the effector after the level ends.
            gameObject.SetActive(false);
        }

        void FixedUpdate()
        {
            // Live generation runs only outside replay, after the level has started and while the
            // object is active. Otherwise, during replay playback, the restored state advances at
            // the replay speed.
            if (GameManager.Instance().GameType != GameType.Replay && this._started && gameObject.activeSelf)
            {
                
                CurrentWindTime += Time.deltaTime;
                // For example, with WindTime 6 and a 0.02 s step, a new wind is drawn after about
                // 300 steps.
                if (CurrentWindTime >= WindTime)
                {
                    CurrentWindTime = 0;
                    CalculateNewWindDirection();
                }

                UpdateWindDirection(1.0f);
                UpdateImage(1.0f);

            } else if (replayService.IsPlaying) {

                UpdateWindDirection(replayService.ReplaySpeedFactor);
                UpdateImage(replayService.ReplaySpeedFactor);
            }
        }

        void UpdateImage(float deltafactor)
        {
            // Visuals and the effector are refreshed only while the direction is still moving;
            // once it matches the target, everything keeps its last values.
            if (CurrentWindDirection != TargetWindDirection)
            {
                UpdateArrowRotation();

                // Maps WindVariance 1..1.05 onto an arrow scale of 0..1; for example, 1.025 gives
                // 0.025 * 20 = 0.5.
                float windVariance = WindVariance - 1;
                windVariance *= 20;

                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(windVariance, windVariance, 1), 0.2f * deltafactor);
                if (GameManager.Instance().GameType != GameType.Replay )
                {
                    UpdateFlyAffector();
                }
                UpdateArrowColor();
                UpdateWindSpeedText();
            }
        }

        /// <summary>
        /// Transform.Rotate is relative, so z is added to the arrow's angle on each call rather
        /// than set as an absolute angle.
        /// </summary>
        private void UpdateArrowRotation()
        {

            if (GameManager.Instance().GameType == GameType.Replay && replayService.IsPlaying)
            {
                // Throttles rotation to the replay speed. At factor 0.5 the threshold is twice the
                // frame time, so the arrow turns about every other frame.
                if (replayRotateTimer >= Time.deltaTime/Mathf.Abs(replayService.ReplaySpeedFactor))
                {
                    transform.Rotate(new Vector3(0.0f, 0.0f, CurrentWindDirection.z));
                    replayRotateTimer = 0;
                }
                replayRotateTimer += Time.deltaTime;
            } else
            {
                transform.Rotate(new Vector3(0.0f, 0.0f, CurrentWindDirection.z));
            }
        }

        private void UpdateArrowColor()
        {
            // eulerAngles gives 0..360. Between 45 and 225 degrees the colour blends halfway
            // toward red on each call; otherwise it blends toward blue.
            if (transform.eulerAngles.z > 45 && transform.eulerAngles.z < 225)
            {
                _texture.color = Color.Lerp(_texture.color, Color.red, 0.5f);
            }
            else
            {
                _texture.color = Color.Lerp(_texture.color, Color.blue, 0.5f);
            }
        }

        private void UpdateFlyAffector()
        {
            // Angles within 45..135 or 225..315 become the force angle directly. Other angles are
            // flipped by 180 degrees, so 200 becomes 20 and 10 becomes 190.
            if ((transform.eulerAngles.z >= 45 && transform.eulerAngles.z <= 135) || (transform.eulerAngles.z >= 225 && transform.eulerAngles.z <= 315))
            {
                _flyAreaAffector.forceAngle = transform.eulerAngles.z;
            }
            else if (transform.eulerAngles.z > 180)
            {
                _flyAreaAffector.forceAngle = transform.eulerAngles.z - 180;
            }
            else
            {
                _flyAreaAffector.forceAngle = transform.eulerAngles.z + 180;
            }

            // Strength sets both the push and the angular drag applied inside the area.
            _flyAreaAffector.forceMagnitude = WindVariance;
            _flyAreaAffector.angularDrag = WindVariance;

        }

        private void UpdateWindSpeedText()
        {
            // With MaxWind 4, the top WindVariance of 1.05 shows 0.05 * 4 * 10 = 2.00. Readings
            // under 0.004 clear the label.
            float windSpeed = (WindVariance - 1) * MaxWind * 10;
            if (windSpeed >= 0.004)
            {
                WindSpeedText.text = windSpeed.ToString("N2") + " " + "ms";
            } else
            {
                WindSpeedText.text = string.Empty;
            }
        }

        /// <summary>
        /// Allows Time.deltaTime times the absolute factor in radians per call, so rewinding still
        /// gives a positive step. In replay the target is first refreshed from the recorded events,
        /// and nothing moves while playback is paused.
        /// </summary>
        private void UpdateWindDirection(float deltatimeFactor)
        {
            if (GameManager.Instance().GameType == GameType.Replay)
            {
                if (replayService.IsPlaying)
                {
                    TargetWindDirection = CheckTargetWindDirection();
                    CurrentWindDirection = Vector3.RotateTowards(CurrentWindDirection, TargetWindDirection, Time.deltaTime * Mathf.Abs(deltatimeFactor), _stepSpeed);
                    CurrentWindDirection.x = 0;
                    CurrentWindDirection.y = 0;
                }
            } else
            {
                CurrentWindDirection = Vector3.RotateTowards(CurrentWindDirection, TargetWindDirection, Time.deltaTime, _stepSpeed);
                CurrentWindDirection.x = 0; // Force this to be sure because it get's some explaining power when z is near the horizon
                CurrentWindDirection.y = 0;
            }
        }

        /// <summary>
        /// Picks the target from the recorded wind events. When rewinding (negative speed factor)
        /// it uses the previous event's starting direction; otherwise it uses the current event's
        /// target. Without a matching event, the existing target is kept.
        /// </summary>
        private Vector3 CheckTargetWindDirection()
        {
            if (replayService.ReplaySpeedFactor < 0.0f)
            {
                if (PreviousEvent is SkijumperReplayWindChangedEvent e)
                {
                    Debug.Log("Target wind changed to previous");
                    return new Vector3(0, 0, e.WindData.CurrentDirection);
                }

                return TargetWindDirection;

            } else
            {
                if (CurrentEvent is SkijumperReplayWindChangedEvent e)
                {
                    return new Vector3(0, 0, e.WindData.TargetDirection);
                }

                return TargetWindDirection;
            }
        }

        private Vector3 CheckCurrentWindDirection()
        {
            if (replayService.ReplaySpeedFactor < 0)
            {
                if (PreviousEvent is SkijumperReplayWindChangedEvent e)
                {
                    return new Vector3(0, 0, e.WindData.CurrentDirection);
                }

                return CurrentWindDirection;

            }
            else
            {
                if (CurrentEvent is SkijumperReplayWindChangedEvent e)
                {
                    return new Vector3(0, 0, e.WindData.CurrentDirection);
                }

                return CurrentWindDirection;
            }
        }

        private void CalculateNewWindDirection()
        {
            // The new z target lies between -1 and 1, and its duration lies between
            // MinWindChangeTime and MaxWindChangeTime.
            TargetWindDirection.z = UnityEngine.Random.Range(-1f, 1f);
            TargetWindDirection.x = 0;
            TargetWindDirection.y = 0;

            WindTime = UnityEngine.Random.Range(MinWindChangeTime, MaxWindChangeTime);
            _stepSpeed = UnityEngine.Random.Range(0.1f, 0.5f);

            WindVariance = UnityEngine.Random.Range(1f, 1.05f);

            // Wind changes drawn before the jumper starts are not raised as replay events.
            if (_skijumperStarted)
            {
                RaiseNewWindEvent();
                Debug.Log("Calculate wind events replayEventOccurred");
            }
        }

        private void RaiseNewWindEvent()
        {
            
            // Snapshots direction, timing, strength and the arrow's scale and angle, so playback
            // can restore the arrow exactly as it was.
            var e = new ReplayEventOccurredEvent(new SkijumperReplayWindChangedEvent(new WindData()
            {
                CurrentDirection = this.CurrentWindDirection.z,
                TargetDirection = this.TargetWindDirection.z,
                WindTime = this.WindTime,
                StepSpeed = this._stepSpeed,
                WindVariance = this.WindVariance,
                WindScaleX = transform.localScale.x,
                WindScaleY = transform.localScale.y,
                LocalEulerZ = transform.localEulerAngles.z
            }));
            EventManager.Instance.Raise(e);
        }      

        /// <summary>
        /// Restores all wind state and the arrow transform from a recorded WindDirectionChanged
        /// event. It then advances them once at the current replay speed and passes the event to
        /// AddEvent.
        /// </summary>
        protected override void OnReplayEventOccurred(ReplayEventInvokeEvent e)
        {
            if (e.ReplayEvent.EventId == (int)SkijumperReplayEvents.WindDirectionChanged)
            {
                var wind = e.ReplayEvent as SkijumperReplayWindChangedEvent;
                Debug.Log("Replay occurred: " + wind.ToString());

                this.TargetWindDirection.z = wind.WindData.TargetDirection;
                this.TargetWindDirection.x = 0;
                this.TargetWindDirection.y = 0;

                this.WindTime = wind.WindData.WindTime;
                this._stepSpeed = wind.WindData.StepSpeed;
                this.WindVariance = wind.WindData.WindVariance;

                this.CurrentWindDirection.z = wind.WindData.CurrentDirection;
                this.CurrentWindDirection.x = 0;
                this.CurrentWindDirection.y = 0;

                transform.localScale = new Vector3(wind.WindData.WindScaleX, wind.WindData.WindScaleY, 1);
                transform.localEulerAngles = new Vector3(0.0f, 0.0f, wind.WindData.LocalEulerZ);

                UpdateWindDirection(replayService.ReplaySpeedFactor);
                UpdateImage(replayService.ReplaySpeedFactor);

                AddEvent(wind);
            }
        }
    }
}
