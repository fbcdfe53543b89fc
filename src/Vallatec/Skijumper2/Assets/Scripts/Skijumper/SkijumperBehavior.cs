/*
 * Runs one ski jumper's round by polling the torso's x position against the hill's jump, fall and
 * end markers, and moving State between Sliding, Flying, Completed and DNS. FixedUpdate outside
 * Replay handles only Sliding, Completed and DNS; Sliding, and every Replay step, starts the
 * CheckPosition coroutine once, and it then runs each frame until RoundCompleted. Round flags are
 * static, so all instances share them and SkijumperCollision reads and writes them; Initialize
 * clears them and resets the judges. Skip and DNS events force the state toward Completed, where
 * UpdateCompleted scores the judges, awards experience if there was no fall, and tells
 * LevelManager the level is done.
 */
using Vallatec.Skijumper2.Assets.Scripts.Behaviors;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.GameObjects;
using Vallatec.Skijumper2.Assets.Scripts.Services;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using EventHandler = Vallatec.Skijumper2.Assets.Scripts.Game.Events.EventHandler;
using UnityEngine;
namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    /// <summary>
    /// Awake fetches SkijumperPhysicsBehavior from this GameObject, so Unity keeps one attached.
    /// </summary>
    [RequireComponent(typeof(SkijumperPhysicsBehavior))]
    public class SkijumperBehavior : EventHandler
    {
        /// <summary>
        /// Awake overwrites this with the first Gameplay found in the scene, replacing any
        /// Inspector value.
        /// </summary>
        public Gameplay gameplayState;
        [NonSerialized]
        public SkijumperState previousState;
        private List<SpriteRenderer> bodyShadowRenderers = new List<SpriteRenderer>();
        /// <summary>
        /// Static, so these flags are shared by every instance and keep their values until
        /// Initialize clears them.
        /// </summary>
        private static bool judgingStarted, judgingEnded, fallPointPassed;
        /// <summary>
        /// drawShadows gates the shadow coroutine, skipToNextShown shows the skip button once,
        /// levelSkipped zeroes awarded style points, and startPositionCheck starts CheckPosition
        /// once; Initialize clears none of them.
        /// </summary>
        private bool drawShadows, skipToNextShown, levelSkipped, startPositionCheck;
        /// <summary>
        /// JumpThreshold is the extra world-x distance past the jump point before the jumper counts
        /// as airborne; shadowOffset is how far below its parent a shadow drops when the ray hits
        /// no landing.
        /// </summary>
        public float JumpThreshold = 5f, shadowOffset = .5f;
        [NonSerialized]
        public static bool HasArmsTouched, HasBottomTouched, HasSquat;
        [NonSerialized]
        public static bool HasFallen;
        /// <summary>
        /// Once true, the speed is recorded and the jump transition runs only once per round.
        /// </summary>
        public static bool jumpPointPassed;

        private IPlayersService playerService;
        private SkijumperPhysicsBehavior physicsBehavior;
        private HillGameObject Hill;
        private GameObject[] bodyShadows;
        public SkijumperState State;
        public JudgingBehavior[] judges;
        public GameObject SnowSplash;
        /// <summary>
        /// Ends the CheckPosition loop and keeps UpdateCompleted from finishing the round twice.
        /// </summary>
        public static bool RoundCompleted = false;
        [NonSerialized]
        public static bool DistanceCalculated;
        /// <summary>
        /// Set true at the jump point unless the jumper has already landed; collision clears it on
        /// landing.
        /// </summary>
        public bool IsFlying { get; set; }
        public bool IsLanded { get; set; }

        /// <summary>
        /// Filled in Start with only the head; DrawShadowsFromBodies casts one ray down from each
        /// entry.
        /// </summary>
        public List<Rigidbody2D> Bodies { get; private set; }



        /// <summary>
        /// A missing hill only logs an error, but a missing MainCamera-tagged object throws; the
        /// camera's follow target is set to the head.
        /// </summary>
        void Awake()
        {
            startPositionCheck = false;
            HasFallen = false;
          
            physicsBehavior = GetComponent<SkijumperPhysicsBehavior>();

            Hill = FindObjectOfType<HillGameObject>();
            if (Hill == null) Debug.LogError("Unable to Initialize Hill");

            // Shadows are found by tag across the scene, and the renderers are kept in the same
            // order as the array.
            bodyShadows = GameObject.FindGameObjectsWithTag(Tags.PlayerShadow);
            foreach (var shadow in bodyShadows)
            {
                bodyShadowRenderers.Add(shadow.GetComponent<SpriteRenderer>());
            }

            gameplayState = FindObjectOfType<Gameplay>();

            var mainCamera = GameObject.FindGameObjectWithTag(Tags.MainCamera);
            if (mainCamera != null)
            {
                var cameraComponent = mainCamera.GetComponent<CameraFollowScript>();
                cameraComponent.CameraTarget = physicsBehavior.Head.transform;
            }
            else
            {
                throw new InvalidOperationException("Unable to Initialize Camera");
            }
            playerService = GameManager.Instance().PlayerService;
        }

        /// <summary>
        /// Start runs before the first FixedUpdate, so Bodies exists before CheckPosition can start
        /// the shadow coroutine.
        /// </summary>
        void Start()
        {
            Bodies = new List<Rigidbody2D>
            {
                physicsBehavior.Head
            };
        }

        /// <summary>
        /// Clears every static round flag and resets each judge; per-instance guards such as
        /// startPositionCheck and skipToNextShown keep their values.
        /// </summary>
        public void Initialize()
        {
            HasFallen = false;
            HasSquat = false;
            HasArmsTouched = false;
            HasBottomTouched = false;
            DistanceCalculated = false;
            judgingStarted = false;
            judgingEnded = false;
            RoundCompleted = false;
            jumpPointPassed = false;
            fallPointPassed = false;
            ResetJudges();

        }

        /// <summary>
        /// Outside Replay, only Sliding, Completed and DNS do work here, and CheckPosition handles
        /// the other transitions once it is running; in Replay, the coroutine is started whatever
        /// the state.
        /// </summary>
        void FixedUpdate()
        {
            if (GameManager.Instance().GameType != GameType.Replay)
            {
                switch (State)
                {
                    case SkijumperState.BothFeet:
                        break;
                    case SkijumperState.Flying:
                        break;
                    case SkijumperState.Telemark:
                        break;
                    case SkijumperState.Sliding:
                        UpdateSliding();
                        break;
                    case SkijumperState.Wait:
                        break;
                    case SkijumperState.Jump:
                        break;
                    case SkijumperState.Fallen:
                        break;
                    case SkijumperState.Completed:
                        UpdateCompleted();
                        break;
                    case SkijumperState.DNS:
                        UpdateDNS();
                        break;
                    default:
                        Debug.LogError("Unknown skijumper state " + State);
                        break;
                }
            }
            else {
                UpdatePosition();
            }
        }

        /// <summary>
        /// Loops once per frame until RoundCompleted, so the checks below also run after landing or
        /// a fall.
        /// </summary>
        IEnumerator CheckPosition()
        {
            while (!RoundCompleted)
            {
                if (Hill != null)
                {
                    if (GameManager.Instance().GameType != GameType.Replay)
                    {
                        // Passing the end marker completes the round; Completed is picked up by
                        // the next FixedUpdate.
                        if (physicsBehavior.Torso.transform.position.x > Hill.EndPoint.transform.position.x)
                        {
                            State = SkijumperState.Completed;
                        }

                        // A Sliding jumper at rest is never completed by this check; in any other
                        // state, a torso speed under 0.01 ends the round.
                        if (State != SkijumperState.Sliding)
                        {
                            if (physicsBehavior.Torso.velocity.magnitude < 0.01f)
                            {
                                Debug.Log("UpdateFallen velocity check: " + State.ToString() + " " + physicsBehavior.Torso.velocity.magnitude);
                                State = SkijumperState.Completed;
                            }
                        }

                        // Crossing the fall point ends judging once, unskipped, so a later
                        // ShowRoundScores won't score again.
                        if (!fallPointPassed)
                        {
                            if (physicsBehavior.Torso.transform.position.x > Hill.FallPoint.transform.position.x)
                            {
                                fallPointPassed = true;

                                if (!judgingEnded)
                                {
                                    judgingEnded = true; StopJudging(false);
                                }

                            }
                        }

                        if (GameManager.Instance().GameType != GameType.Tutorial)
                        {
                            // The skip button appears once: after a fall while the speed display
                            // is hidden, or in Practice once landed, and never in Tutorial.
                            if ((HasFallen && !skipToNextShown && !gameplayState.SpeedIsShown) || (GameManager.Instance().GameType == GameType.Practice && !skipToNextShown && IsLanded))
                            {
                                skipToNextShown = true;
                                gameplayState.ShowSkipButton();
                            }
                        }
                    }

                    // With JumpThreshold 5 and the jump point at x = 100, this is true once the
                    // torso passes x = 105; in Replay only the shadow handling below runs.
                    if (physicsBehavior.Torso.transform.position.x > Hill.JumpPoint.transform.position.x + JumpThreshold)
                    {
                        if (!drawShadows)
                        {
                            drawShadows = true;
                            StartCoroutine(DrawShadowsFromBodies());
                        }

                        // Runs once per round, outside Replay: it records the take-off speed,
                        // switches the physics mode and starts judging.
                        if (!jumpPointPassed && GameManager.Instance().GameType != GameType.Replay)
                        {
                            jumpPointPassed = true;
                            gameplayState.SetSpeed(physicsBehavior.CurrentSpeed);

                            if (State == SkijumperState.Sliding)
                            {
                                State = SkijumperState.Flying;
                                physicsBehavior.Fly(Vector3.zero);
                            }
                            else if (State == SkijumperState.BothFeet || this.State == SkijumperState.Telemark)
                            {
                                physicsBehavior.BothFeet();
                            }
                          
                            // IsFlying ends up as the opposite of IsLanded at the moment of
                            // take-off.
                            if (!IsLanded)
                            {
                                this.IsFlying = true;
                            }
                            else {
                                this.IsFlying = false;
                            }

                            if (!judgingStarted)
                            {
                                StartJudging();
                            }
                          
                        }
                    }
                    else
                    {
                        // Falling back behind the threshold hides the shadows, and clearing
                        // drawShadows also ends the DrawShadowsFromBodies loop.
                        if (drawShadows)
                        {
                            foreach (var shadow in bodyShadowRenderers)
                            {
                                shadow.enabled = false;
                            }

                            drawShadows = false;
                        }
                    }
                }

                yield return null;
            }

        }

        /// <summary>
        /// Guarded by judgingEnded, so if the fall point already stopped judging, the judges are
        /// not scored again.
        /// </summary>
        void ShowRoundScores()
        {
            if (!judgingEnded)
            {
                judgingEnded = true;
                StopJudging(levelSkipped);
            }

        }

        void StartJudging()
        {
            for (int i = 0; i < judges.Length; i++)
            {
                judges[i].Started = true;
            }
            judgingStarted = true;

        }

        /// <summary>
        /// Each judge is marked Ended; a judge whose CalculateStylePoint returns true adds its
        /// points to gameplay (0 when the level was skipped) and to the total. For example, five
        /// judges each giving 20 sum to 100.
        /// </summary>
        void StopJudging(bool skipped)
        {
            double total = 0.0;
            for (int i = 0; i < judges.Length; i++)
            {

                judges[i].Ended = true;

                if (judges[i].CalculateStylePoint())
                {
                    gameplayState.AddStylePoints(judges[i].Judge, levelSkipped ? 0 : judges[i].StylePoints);

                    if (judges[i].StylePoints == 20)
                        GameManager.Instance().Achievements.Unlock("<achievement-id-quintuple-crown>");

                    total = total + judges[i].StylePoints;
                }

            }

            if (total == 100)
            {
                GameManager.Instance().Achievements.Unlock("<achievement-id-perfect-round>");
            }
        }

        /// <summary>
        /// Called from Initialize so that each round's judges start fresh.
        /// </summary>
        void ResetJudges()
        {
            for (int i = 0; i < judges.Length; i++)
            {
                judges[i].Reset();
            }

        }

        /// <summary>
        /// The next FixedUpdate sees Completed and finishes the round, scoring with zeroed style
        /// points.
        /// </summary>
        void OnLevelSkipped(LevelSkippedEvent e)
        {
            levelSkipped = true;
            State = SkijumperState.Completed;
        }

        /// <summary>
        /// DNS is turned into Completed by UpdateDNS on the next FixedUpdate, which then finishes
        /// the round on the following step.
        /// </summary>
        void OnSkijumperDNS(SkijumperDNSEvent e)
        {
            levelSkipped = true;
            State = SkijumperState.DNS;
        }

        /// <summary>
        /// Starts CheckPosition at most once per instance; startPositionCheck is only reset in
        /// Awake.
        /// </summary>
        void UpdatePosition()
        {
            if (!startPositionCheck)
            {
                StartCoroutine(CheckPosition());
                startPositionCheck = true;
            }
        }

        /// <summary>
        /// Runs its body once per round; setting RoundCompleted also stops CheckPosition at its
        /// next iteration.
        /// </summary>
        void UpdateCompleted()
        {
            if (!RoundCompleted)
            {
                RoundCompleted = true;
                ShowRoundScores();
                if (!HasFallen)
                {
                    playerService.AddExperiencePoints(GameConstants.JumpExperience);
                }
                LevelManager.Instance().LevelCompleted();
            }
        }

        void UpdateDNS()
        {
            State = SkijumperState.Completed;
        }

        void UpdateSliding()
        {

            UpdatePosition();

        }
      
        /// <summary>
        /// Turns on every shadow renderer, then for each body casts a ray down through all
        /// colliders and applies each hit to every shadow; only the ray's y is used, and each
        /// shadow keeps its parent's x and z.
        /// </summary>
        IEnumerator DrawShadowsFromBodies()
        {
            for (int shadowIndex = 0; shadowIndex < bodyShadowRenderers.Count; ++shadowIndex)
            {
                bodyShadowRenderers[shadowIndex].enabled = true;
            }

            while (drawShadows)
            {
                for (var index = 0; index < Bodies.Count; index++)
                {
                    var body = Bodies[index];

                    RaycastHit2D[] hits = Physics2D.RaycastAll(body.transform.position, Vector2.down);

                    for (int hitIndex = 0; hitIndex < hits.Length; hitIndex++)
                    {
                        for (int shadowIndex = 0; shadowIndex < bodyShadows.Length; shadowIndex++)
                        {
                            var shadow = bodyShadows[shadowIndex];

                            if (hits[hitIndex].collider.tag == Tags.Landing)
                            {
                                // This keeps a shadow from rising above its parent: with the
                                // parent at y = 10, a landing hit at y = 4 puts the shadow at 4,
                                // and a hit at y = 12 leaves it at 10.
                                if (hits[hitIndex].point.y > shadow.transform.parent.position.y)
                                {
                                    shadow.transform.position = new Vector3(shadow.transform.parent.position.x, shadow.transform.parent.position.y, shadow.transform.parent.position.z);
                                }
                                else
                                {
                                    shadow.transform.position = new Vector3(shadow.transform.parent.position.x, hits[hitIndex].point.y, shadow.transform.parent.position.z);
                                }
                            }
                            else
                            {
                                shadow.transform.position = new Vector3(shadow.transform.parent.position.x, shadow.transform.parent.position.y - shadowOffset, shadow.transform.parent.position.z);
                            }

                        }
                    }

                    // Yields after each body, so with only the head in Bodies, there is one pass
                    // per frame and drawShadows is checked each frame.
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Registers the skip and DNS handlers with the EventManager singleton; UnsubscribeEvents
        /// removes the same two.
        /// </summary>
        public override void SubscribeEvents()
        {
            EventManager.Instance.AddListener<LevelSkippedEvent>(OnLevelSkipped);
            EventManager.Instance.AddListener<SkijumperDNSEvent>(OnSkijumperDNS);
        }

        public override void UnsubscribeEvents()
        {
            EventManager.Instance.RemoveListener<LevelSkippedEvent>(OnLevelSkipped);
            EventManager.Instance.RemoveListener<SkijumperDNSEvent>(OnSkijumperDNS);
        }
    }
}
