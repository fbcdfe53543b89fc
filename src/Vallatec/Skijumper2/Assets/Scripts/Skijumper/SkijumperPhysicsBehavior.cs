/*
 * Drives a ragdoll ski jumper made of twelve Rigidbody2D parts linked by hinge, distance and
 * spring joints, and works alongside SkijumperBehavior, which holds the state. The public calls
 * Wait, Sliding, Fly, Telemark, BothFeet and SetSkiLoose act as state transitions: they reshape
 * the body by rewriting joint limits and adding one-off torques or impulses. Outside replays, each
 * FixedUpdate does four things in turn: it reads the ski rotations and speed, runs the update for
 * the current state, applies custom drag, lift and extra gravity once the jump point is passed,
 * and checks whether a ski comes loose. It then settles the gravity scale. Several once-only
 * landing poses are guarded by static flags that Start resets, so all instances share those flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Testing;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    /// <summary>
    /// SkijumperBehavior is required because Awake fetches it with GetComponent and every
    /// FixedUpdate reads its State.
    /// </summary>
    [RequireComponent(typeof(SkijumperBehavior))]
    public class SkijumperPhysicsBehavior : DebugGameObject
    {
        /// <summary>
        /// Instance flag that lets the squat after the HS point in UpdateBothFeet happen once;
        /// unlike the static flags below, Start does not clear it.
        /// </summary>
        private bool bothFeetAngleReset;
        /// <summary>
        /// Static, so every instance shares it; it is set once the both-feet landing pose is
        /// applied and cleared in Start.
        /// </summary>
        private static bool bothFeetAnglesSet;
        /// <summary>
        /// Static once-only guard for UpdateFallen; SetFallenAngles sets it itself and Start clears
        /// it.
        /// </summary>
        private static bool fallenAnglesSet;

        private IPointsService pointsService;

        /// <summary>
        /// Jump enables this line and uses it to draw the take-off direction from the head.
        /// </summary>
        private LineRenderer jumpLine;

        [Header("Behaviours")]
        public SkijumperBehavior behavior;

        /// <summary>
        /// Raw speed in km/h taken from the left ski, before the CurrentSpeed getter applies the
        /// time-scale adjustment.
        /// </summary>
        private float currentSpeed;

        private Renderer rightSkiRenderer;
        private Renderer leftSkiRenderer;

        [Header("Bodies")]
        public Rigidbody2D Head;
        public Rigidbody2D Torso;
        public Rigidbody2D LeftArm;
        public Rigidbody2D RightArm;
        public Rigidbody2D LeftThight;
        public Rigidbody2D RightThight;
        public Rigidbody2D LeftLeg;
        public Rigidbody2D RightLeg;
        public Rigidbody2D LeftBoot;
        public Rigidbody2D RightBoot;
        public Rigidbody2D LeftSki;
        public Rigidbody2D RightSki;

        [Header("Others")]
        public GameObject Helmet;
        public GameObject Goggles;
        public GameObject GogglesString;

        /// <summary>
        /// This flag is public and static, so code outside this class can read or clear it;
        /// UpdateTelemark uses it to apply the landing pose once, and Start resets it.
        /// </summary>
        [NonSerialized] public static bool TelemarkLandingAngles;
        /// <summary>
        /// Signed rotations in degrees, refreshed on each FixedUpdate outside replays;
        /// UpdateBothFeet steers each ski by the sign of its value.
        /// </summary>
        [NonSerialized] public float LeftSkiRotationDegrees;
        [NonSerialized] public float RightSkiRotationDegrees;

        private HingeJoint2D leftLegHingeJoint;
        private HingeJoint2D leftThightHingeJoint;
        private HingeJoint2D leftArmHingeJoint;
        private HingeJoint2D leftBootHingeJoint;

        private HingeJoint2D rightLegHingeJoint;
        private HingeJoint2D rightThightHingeJoint;
        private HingeJoint2D rightArmHingeJoint;
        private HingeJoint2D rightBootHingeJoint;

        /// <summary>
        /// Every hinge joint on the torso, in GetComponents order. The telemark and both-feet poses
        /// address index 0 and 1 directly, and LandingBalanceLeft skips the first.
        /// </summary>
        private HingeJoint2D[] torsoHingeJoints;
        private HingeJoint2D headHingeJoint;

        /// <summary>
        /// Enabled for the waiting and sliding crouch and disabled by SetJumpAngles at take-off.
        /// </summary>
        private DistanceJoint2D[] torsoDistanceJoints;
        private DistanceJoint2D leftLegDistanceJoint;
        private DistanceJoint2D rightLegDistanceJoint;
        private SpringJoint2D rightBootSpringJoint;
        private SpringJoint2D leftBootSpringJoint;

        /// <summary>
        /// SetJumpAngles passes this value to the boot spring joints at take-off.
        /// </summary>
        public float SkiBindDistance = 0.3f;
        public float DamageLimit = 120;

        /// <summary>
        /// Gravity scale used on the ground and right after take-off; in the air during a landing
        /// state, UpdatePosition raises it to 3.
        /// </summary>
        public float WeightRatio = 1;

        [Header("Angles")]
        public float MaxKneeAngle = 110;
        /// <summary>
        /// A leg hinge angle outside this range makes UpdateSkis release that ski; for example, a
        /// left leg angle of -65 is below -60 and frees the left ski.
        /// </summary>
        private float AnkleMinAngle = -60;
        private float AnkleMaxAngle = 90;
        /// <summary>
        /// Margin used by UpdateSliding: a leg within this many degrees of its lower limit is
        /// treated as being at that limit.
        /// </summary>
        public float AngleLimitThreshold = 5;

        /// <summary>
        /// Caches every joint and renderer before Start and before any state call; the body fields
        /// are dereferenced here, so all twelve need to be set.
        /// </summary>
        private void Awake()
        {
            rightSkiRenderer = RightSki.GetComponent<Renderer>();
            leftSkiRenderer = LeftSki.GetComponent<Renderer>();
            behavior = GetComponent<SkijumperBehavior>();
            jumpLine = GetComponent<LineRenderer>();

            leftLegHingeJoint = LeftLeg.GetComponent<HingeJoint2D>();
            leftThightHingeJoint = LeftThight.GetComponent<HingeJoint2D>();
            leftArmHingeJoint = LeftArm.GetComponent<HingeJoint2D>();
            leftBootHingeJoint = LeftBoot.GetComponent<HingeJoint2D>();

            rightLegHingeJoint = RightLeg.GetComponent<HingeJoint2D>();
            rightThightHingeJoint = RightThight.GetComponent<HingeJoint2D>();
            rightArmHingeJoint = RightArm.GetComponent<HingeJoint2D>();
            rightBootHingeJoint = RightBoot.GetComponent<HingeJoint2D>();

            // GetComponents returns every HingeJoint2D on the torso, so the array length depends
            // on how many the GameObject carries; the poses that index into it check for exactly
            // two.
            torsoHingeJoints = Torso.GetComponents<HingeJoint2D>();
            headHingeJoint = Head.GetComponent<HingeJoint2D>();

            torsoDistanceJoints = Torso.GetComponents<DistanceJoint2D>();
            leftLegDistanceJoint = LeftLeg.GetComponent<DistanceJoint2D>();
            rightLegDistanceJoint = RightLeg.GetComponent<DistanceJoint2D>();

            rightBootSpringJoint = RightBoot.GetComponent<SpringJoint2D>();
            leftBootSpringJoint = LeftBoot.GetComponent<SpringJoint2D>();
        }        

        /// <summary>
        /// Runs after Awake, so the replay registration sees the cached bodies; it also resets the
        /// static pose guards so a new jumper starts without landing poses applied.
        /// </summary>
        private void Start()
        {
            pointsService = GameManager.Instance().PointsService;
            bothFeetAnglesSet = false;
            fallenAnglesSet = false;
            TelemarkLandingAngles = false;

            InitializeReplayBodyKeys();
            RegisterBodiesForReplay();
        }

        /// <summary>
        /// Gives each body a fixed identifier from 0 to 11, in the same order in which
        /// RegisterBodiesForReplay adds the bodies.
        /// </summary>
        public void InitializeReplayBodyKeys()
        {
            Head.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 0;
            Torso.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 1;
            LeftArm.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 2;
            RightArm.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 3;
            LeftThight.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 4;
            RightThight.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 5;
            LeftLeg.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 6;
            RightLeg.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 7;
            LeftBoot.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 8;
            RightBoot.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 9;
            LeftSki.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 10;
            RightSki.GetComponent<Game.Replay.ReplayBodyKey>().UniqueIdentifier = 11;
        }

        private void RegisterBodiesForReplay()
        {
            Debug.Log("Registering bodies for replay");

            // The service's list is cleared first so that only this jumper's twelve bodies are
            // recorded.
            GameManager.Instance().ReplayService.ClearBodies();
            GameManager.Instance().ReplayService.AddBody(Head);
            GameManager.Instance().ReplayService.AddBody(Torso);
            GameManager.Instance().ReplayService.AddBody(LeftArm);
            GameManager.Instance().ReplayService.AddBody(RightArm);
            GameManager.Instance().ReplayService.AddBody(LeftThight);
            GameManager.Instance().ReplayService.AddBody(RightThight);
            GameManager.Instance().ReplayService.AddBody(LeftLeg);
            GameManager.Instance().ReplayService.AddBody(RightLeg);
            GameManager.Instance().ReplayService.AddBody(LeftBoot);
            GameManager.Instance().ReplayService.AddBody(RightBoot);
            GameManager.Instance().ReplayService.AddBody(LeftSki);
            GameManager.Instance().ReplayService.AddBody(RightSki);
        }

        /// <summary>
        /// The per-state physics runs only when the game is not a replay. The order is fixed: state
        /// updates set joints and torques, then drag and lift are applied, then ski release is
        /// checked, and last the gravity scale is settled.
        /// </summary>
        private void FixedUpdate()
        {
            if (GameManager.Instance().GameType != GameType.Replay)
            {
                // Signed, in (-180, 180], so a ski turned clockwise reads negative.
                LeftSkiRotationDegrees = Mathf.DeltaAngle(0, LeftSki.transform.eulerAngles.z);
                RightSkiRotationDegrees = Mathf.DeltaAngle(0, RightSki.transform.eulerAngles.z);

                // Only the left ski's speed is used.
                CurrentSpeed = GetVelocity(LeftSki);

                switch (behavior.State)
                {
                    case SkijumperState.BothFeet:
                        UpdateBothFeet();
                        break;
                    case SkijumperState.Telemark:
                        UpdateTelemark();
                        break;
                    case SkijumperState.Sliding:
                        UpdateSliding();
                        break;
                    case SkijumperState.Jump:
                        UpdateJump();
                        break;
                    case SkijumperState.Fallen:
                        UpdateFallen();
                        break;
                    // Wait, Flying, Completed and DNS need no per-step pose work; any state not
                    // listed throws.
                    case SkijumperState.Wait:
                        break;
                    case SkijumperState.Flying:
                        break;
                    case SkijumperState.Completed:
                        break;
                    case SkijumperState.DNS:
                        break;
                    default:
                        throw new Exception("Unknown skijumper state in physicsBehavior.FixedUpdate()");
                }

                // These three run in every non-replay state, Wait and DNS included.
                UpdateDragLiftAndGravity();
                UpdateSkis();
                UpdatePosition();
            }
        }

        /// <summary>
        /// Returns the stored km/h speed scaled by Time.timeScale, so a stored 90 reads as 45 at a
        /// time scale of 0.5 and as 0 when the game is paused at 0.
        /// </summary>
        public float CurrentSpeed {
            get 
            { 
                return currentSpeed * Time.timeScale;
            }
            private set 
            { 
                currentSpeed = value;
            }
        }
        /// <summary>
        /// OnDrawGizmos draws this vector as a ray from the right ski.
        /// </summary>
        public Vector2 AirDrag { get; private set; }

        public bool IsFlying => behavior.IsFlying;

        /// <summary>
        /// Set only by SetSkiLoose and never cleared here. Once it is true, UpdateSkis stops
        /// checking that side and the wait and landing poses skip that side's boot spring.
        /// </summary>
        public bool LeftSkiLoose { get; private set; }

        public bool RightSkiLoose { get; private set; }

        /// <summary>
        /// Speed in km/h
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        private float GetVelocity(Rigidbody2D body)
        {
            // Multiplies the body's speed magnitude by GameConstants.MsToKmh, then divides by
            // GameConstants.SpeedMultiplyer.
            return body.velocity.magnitude * GameConstants.MsToKmh / GameConstants.SpeedMultiplyer;
        }

        /// <summary>
        /// Only changes gravity scale: 3 in the air in a Telemark or BothFeet state, WeightRatio
        /// once landed, and otherwise (for example Jump or Flying in the air) it leaves the scale
        /// as it is.
        /// </summary>
        private void UpdatePosition()
        {
            if (IsFlying)
            {
                if (behavior.State == SkijumperState.Telemark || behavior.State == SkijumperState.BothFeet)
                {
                    SetGravityScale(3f);
                }
            }
            else if (behavior.IsLanded)
            {
                SetGravityScale(WeightRatio);
            }
        }

        /// <summary>
        /// Set jump angles and jump
        /// </summary>
        /// <param name="direction"></param>
        public void Jump(Vector3 direction)
        {
            // The distance joints are switched off before the impulses are added.
            SetJumpAngles();
            // Normalising means the size of the push comes only from GameConstants.JumpForce.
            direction.Normalize();
            jumpLine.enabled = true;
            var line = Head.transform.position;
            line.z = -2;
            jumpLine.SetPosition(0, line);
            jumpLine.SetPosition(1, line + direction * 5);

            float forceMagnitude = GameConstants.JumpForce;

            // AddRelativeForce reads the vector in each body's local axes, so the same direction
            // pushes each part relative to its own current orientation.
            LeftLeg.AddRelativeForce(direction * forceMagnitude, ForceMode2D.Impulse);
            RightLeg.AddRelativeForce(direction * forceMagnitude, ForceMode2D.Impulse);
            LeftSki.AddRelativeForce(direction * forceMagnitude, ForceMode2D.Impulse);
            RightSki.AddRelativeForce(direction * forceMagnitude, ForceMode2D.Impulse);

            // A negative torque impulse turns the torso clockwise at take-off.
            Torso.AddTorque(-20, ForceMode2D.Impulse);
            Torso.AddRelativeForce(direction * forceMagnitude, ForceMode2D.Impulse);

            // Gravity returns to WeightRatio after the push; UpdatePosition may raise it to 3
            // later in a landing state.
            SetGravityScale(WeightRatio);
        }

        /// <summary>
        /// Take-off sequence: raises SkijumperJumpEvent and applies the flight limits. Jump then
        /// sets the jump joints and adds the impulses. Finally, the angular velocity of every body,
        /// skis included, is set to zero.
        /// </summary>
        public void Fly(Vector3 direction)
        {
            EventManager.Instance.Raise(new SkijumperJumpEvent());
            SetFlyingAngles();
            Jump(direction);
            SetRotations(0, true);
        }

        /// <summary>
        /// All twelve bodies become kinematic, so physics does not move them while the crouch
        /// limits are set.
        /// </summary>
        public void Wait()
        {
            SetKinematic(true);
            SetWaitAngles();
        }

        /// <summary>
        /// Gives the bodies back to the physics engine and sets the in-run crouch.
        /// </summary>
        public void Sliding()
        {
            SetKinematic(false);
            SetSlidingAngles();
        }

        /// <summary>
        /// Sets the telemark pose and adds torque for one step: the torso turns clockwise and the
        /// two thighs turn in opposite directions.
        /// </summary>
        public void Telemark()
        {
            SetTelemarkAngles();

            Torso.AddTorque(-200);
            LeftThight.AddTorque(-3000);
            RightThight.AddTorque(3000);
        }

        /// <summary>
        /// Sets the parallel-landing pose and raises both boot masses to 10. Both thighs get the
        /// same positive torque and a push along their local x axis.
        /// </summary>
        public void BothFeet()
        {
            SetBothFeetAngles();

            Torso.AddTorque(-300);
            LeftBoot.mass = 10;
            RightBoot.mass = 10;

            LeftThight.AddTorque(3000);
            RightThight.AddTorque(3000);

            // In 2D a body's forward is its local x axis (transform.right); transform.forward is
            // the z axis, which has no part in the plane.
            LeftThight.AddForce(LeftThight.transform.right * 50);
            RightThight.AddForce(RightThight.transform.right * 50);
        }

        /// <summary>
        /// Torque grows linearly with delta, and the torso gets ten times the arm torque; for
        /// example, a delta of 0.5 gives 10 on the torso and 1 on each arm.
        /// </summary>
        public void IncreaseFlyAngle(float delta)
        {
            Torso.AddTorque(20 * delta);
            LeftArm.AddTorque(2 * delta);
            RightArm.AddTorque(2 * delta);
        }

        /// <summary>
        /// Same as IncreaseFlyAngle with every torque negated.
        /// </summary>
        public void DecreaseFlyAngle(float delta)
        {
            Torso.AddTorque(-20 * delta);
            LeftArm.AddTorque(-2 * delta);
            RightArm.AddTorque(-2 * delta);
        }

        /// <summary>
        /// Turns the torso counterclockwise and changes every torso hinge except the first: min
        /// rises and max falls by delta·5·Time.deltaTime. For example, a delta of 1 with a 0.02 s
        /// step moves each limit 0.1 degrees per call.
        /// </summary>
        public void LandingBalanceLeft(float delta)
        {
            Torso.AddTorque(100 * delta);

            IncreaseJointAngleLimits(torsoHingeJoints.Skip(1), delta * 5 * Time.deltaTime, -delta * 5 * Time.deltaTime);
        }

        /// <summary>
        /// Turns the torso clockwise, and in Telemark also adds counterclockwise torque to both
        /// thighs. It raises both limits of all torso hinges by delta·5·Time.deltaTime, which
        /// shifts each range without changing its width.
        /// </summary>
        public void LandingBalanceRight(float delta)
        {
            Torso.AddTorque(-100 * delta);

            if (behavior.State == SkijumperState.Telemark)
            {
                RightThight.AddTorque(100 * delta);
                LeftThight.AddTorque(100 * delta);
            }

            IncreaseJointAngleLimits(torsoHingeJoints, delta * 5 * Time.deltaTime, delta * 5 * Time.deltaTime);
        }

        /// <summary>
        /// JointAngleLimits2D is a struct, so the copy is edited and then written back. ElementAt
        /// walks the sequence again each time, so a lazy Skip is re-evaluated on every read.
        /// </summary>
        private void IncreaseJointAngleLimits(IEnumerable<HingeJoint2D> joints, float min, float max)
        {
            for (int i = 0; i < joints.Count(); i++)
            {
                var joint2D = joints.ElementAt(i);
                var limits = joint2D.limits;
                limits.min += min;
                limits.max += max;
                joints.ElementAt(i).limits = limits;
            }
        }

        /// <summary>
        /// Flight pose: the arms stay near the body, the torso leans into a -80..-55 band, and the
        /// leg and boot hinges are held to 2- and 10-degree bands, while IncreaseJointLimit widens
        /// the thigh limits. It runs from Fly, and UpdateJump runs it again on every step of the
        /// Jump state.
        /// </summary>
        private void SetFlyingAngles()
        {
            PhysicsHelper.SetJointLimits(leftArmHingeJoint, -10, 20);
            PhysicsHelper.SetJointLimits(rightArmHingeJoint, -10, 20);

            PhysicsHelper.SetJointLimits(torsoHingeJoints, -80, -55);

            PhysicsHelper.IncreaseJointLimit(rightThightHingeJoint, 110);
            PhysicsHelper.IncreaseJointLimit(leftThightHingeJoint, 110);

            PhysicsHelper.SetJointLimits(leftLegHingeJoint, 30, 32);
            PhysicsHelper.SetJointLimits(rightLegHingeJoint, 30, 32);

            PhysicsHelper.SetJointLimits(leftBootHingeJoint, 45, 55);
            PhysicsHelper.SetJointLimits(rightBootHingeJoint, 45, 55);
        }

        /// <summary>
        /// Telemark preparation pose. The torso pair is set only when there are exactly two torso
        /// hinges, and the leg hinge and boot spring are set only for a ski that is still attached.
        /// </summary>
        private void SetTelemarkAngles()
        {
            PhysicsHelper.SetJointLimits(headHingeJoint, 10, 15);
            PhysicsHelper.SetJointLimits(leftArmHingeJoint, -120, -122);
            PhysicsHelper.SetJointLimits(rightArmHingeJoint, -230, -240);

            // With any other count, the torso hinges keep their previous limits.
            if (torsoHingeJoints.Length == 2)
            {
                var torsoHingeJoint1Limits = new JointAngleLimits2D()
                {
                    min = 10,
                    max = 15
                };
                torsoHingeJoints[0].useLimits = true;
                torsoHingeJoints[0].limits = torsoHingeJoint1Limits;

                var torsoHingeJoint2Limits = new JointAngleLimits2D()
                {
                    min = 20,
                    max = 25
                };
                torsoHingeJoints[1].useLimits = true;
                torsoHingeJoints[1].limits = torsoHingeJoint2Limits;
            }

            PhysicsHelper.SetJointLimits(rightThightHingeJoint, 10, 20);
            PhysicsHelper.SetJointLimits(leftThightHingeJoint, 10, 20);

            if (RightSkiLoose == false)
            {
                PhysicsHelper.EnableSpringJoint2D(rightBootSpringJoint, true, 0.5f);
                PhysicsHelper.SetJointLimits(rightLegHingeJoint, -10, 15, true);
            }
            if (LeftSkiLoose == false)
            {
                PhysicsHelper.EnableSpringJoint2D(leftBootSpringJoint, true, 0.5f);
                PhysicsHelper.SetJointLimits(leftLegHingeJoint, -10, 15, true);
            }
        }

        /// <summary>
        /// Uses the same head, arm, torso and thigh limits as SetTelemarkAngles, but also turns on
        /// the torso motors and sets the leg hinges even for a loose ski; only the boot springs
        /// depend on the ski being attached.
        /// </summary>
        private void SetBothFeetAngles()
        {
            PhysicsHelper.SetJointLimits(headHingeJoint, 10, 15);
            PhysicsHelper.SetJointLimits(leftArmHingeJoint, -120, -122);
            PhysicsHelper.SetJointLimits(rightArmHingeJoint, -230, -240);

            if (torsoHingeJoints.Length == 2)
            {
                var torsoHingeJoint1Limits = new JointAngleLimits2D()
                {
                    min = 10,
                    max = 15
                };
                torsoHingeJoints[0].useLimits = true;
                torsoHingeJoints[0].limits = torsoHingeJoint1Limits;
                torsoHingeJoints[0].useMotor = true;

                var torsoHingeJoint2Limits = new JointAngleLimits2D()
                {
                    min = 20,
                    max = 25
                };
                torsoHingeJoints[1].useLimits = true;
                torsoHingeJoints[1].limits = torsoHingeJoint2Limits;
                torsoHingeJoints[1].useMotor = true;
            }

            PhysicsHelper.SetJointLimits(rightThightHingeJoint, 10, 20);
            PhysicsHelper.SetJointLimits(leftThightHingeJoint, 10, 20);

            PhysicsHelper.SetJointLimits(rightLegHingeJoint, -10, 15, true);
            PhysicsHelper.SetJointLimits(leftLegHingeJoint, -10, 15, true);

            if (RightSkiLoose == false)
            {
                PhysicsHelper.EnableSpringJoint2D(rightBootSpringJoint, true, 0.5f);
            }
            if (LeftSkiLoose == false)
            {
                PhysicsHelper.EnableSpringJoint2D(leftBootSpringJoint, true, 0.5f);
            }
        }

        /// <summary>
        /// Start-gate crouch: head down, torso folded to 150..160, thighs at -130..-120, legs at
        /// 40..45, and the torso distance joints on. The leg distance joint, boot hinge and boot
        /// spring are set per side only while that side's ski is attached.
        /// </summary>
        private void SetWaitAngles()
        {
            PhysicsHelper.SetJointLimits(headHingeJoint, -30, -20);
            PhysicsHelper.SetJointLimits(leftArmHingeJoint, 5, 10);
            PhysicsHelper.SetJointLimits(rightArmHingeJoint, 5, 10);

            PhysicsHelper.SetJointLimits(torsoHingeJoints, 150, 160);
            PhysicsHelper.EnableDistanceJoint2Ds(torsoDistanceJoints, true);

            PhysicsHelper.SetJointLimits(rightThightHingeJoint, -130, -120);
            PhysicsHelper.SetJointLimits(leftThightHingeJoint, -130, -120);

            PhysicsHelper.SetJointLimits(leftLegHingeJoint, 40, 45);
            PhysicsHelper.SetJointLimits(rightLegHingeJoint, 40, 45);

            if (!LeftSkiLoose)
            {
                PhysicsHelper.EnableDistanceJoint2D(leftLegDistanceJoint, true);
                PhysicsHelper.SetJointLimits(leftBootHingeJoint, 3, 5);
                PhysicsHelper.EnableSpringJoint2D(leftBootSpringJoint, true);
            }
            if (!RightSkiLoose)
            {
                PhysicsHelper.EnableDistanceJoint2D(rightLegDistanceJoint, true);
                PhysicsHelper.SetJointLimits(rightBootHingeJoint, 3, 5);
                PhysicsHelper.EnableSpringJoint2D(rightBootSpringJoint, true);
            }
        }

        /// <summary>
        /// In-run pose: the same torso band as waiting, thigh and leg limits widened through
        /// IncreaseJointLimit, and the leg distance and boot spring joints on for both sides
        /// whatever the ski state.
        /// </summary>
        private void SetSlidingAngles()
        {
            PhysicsHelper.SetJointLimits(torsoHingeJoints, 150, 160);
            PhysicsHelper.EnableDistanceJoint2Ds(torsoDistanceJoints, true);

            PhysicsHelper.IncreaseJointLimit(rightThightHingeJoint, 65);
            PhysicsHelper.IncreaseJointLimit(leftThightHingeJoint, 65);

            PhysicsHelper.IncreaseJointLimit(leftLegHingeJoint, 10);
            PhysicsHelper.IncreaseJointLimit(rightLegHingeJoint, 10);

            PhysicsHelper.EnableDistanceJoint2D(leftLegDistanceJoint, true);
            PhysicsHelper.EnableDistanceJoint2D(rightLegDistanceJoint, true);

            PhysicsHelper.SetJointLimits(leftBootHingeJoint, 3, 5);
            PhysicsHelper.SetJointLimits(rightBootHingeJoint, 3, 5);

            PhysicsHelper.EnableSpringJoint2D(leftBootSpringJoint, true);
            PhysicsHelper.EnableSpringJoint2D(rightBootSpringJoint, true);
        }

        /// <summary>
        /// Take-off joint setup: the torso and leg distance joints are switched off, and the boot
        /// springs are re-enabled with SkiBindDistance and 0.1 as extra arguments.
        /// </summary>
        private void SetJumpAngles()
        {
            PhysicsHelper.EnableDistanceJoint2Ds(torsoDistanceJoints, false);
            PhysicsHelper.EnableDistanceJoint2D(leftLegDistanceJoint, false);
            PhysicsHelper.EnableDistanceJoint2D(rightLegDistanceJoint, false);

            PhysicsHelper.EnableSpringJoint2D(leftBootSpringJoint, true, SkiBindDistance, 0.1f);
            PhysicsHelper.EnableSpringJoint2D(rightBootSpringJoint, true, SkiBindDistance, 0.1f);
        }


        /// <summary>
        /// Releases a ski when its leg hinge leaves [AnkleMinAngle, AnkleMaxAngle] or its thigh
        /// hinge goes past MaxKneeAngle; a side that is already loose is not checked again.
        /// SetSkiLoose(true) means left and false means right, and each release also applies the
        /// fallen pose.
        /// </summary>
        private void UpdateSkis()
        {
            if (LeftSkiLoose == false)
            {
                if (leftLegHingeJoint.jointAngle < AnkleMinAngle || leftLegHingeJoint.jointAngle > AnkleMaxAngle)
                {
                    Debug.LogWarning($"Set LeftLeg ski loose: {leftLegHingeJoint.jointAngle} ({AnkleMinAngle}/{AnkleMaxAngle})");
                    SetSkiLoose(true);
                }
            }
            if (RightSkiLoose == false)
            {
                if (rightLegHingeJoint.jointAngle < AnkleMinAngle || rightLegHingeJoint.jointAngle > AnkleMaxAngle)
                {
                    Debug.LogWarning($"Set RightLeg ski loose: {rightLegHingeJoint.jointAngle} ({AnkleMinAngle}/{AnkleMaxAngle})");
                    SetSkiLoose(false);
                }
            }
            // This runs after the ankle check, so a side freed just above is skipped here because
            // its loose flag is already true.
            if (RightSkiLoose == false && rightThightHingeJoint.jointAngle > MaxKneeAngle)
            {
                Debug.LogWarning("Knee fucked up: " + rightThightHingeJoint.jointAngle + " > 90");
                SetSkiLoose(false);
            }
            if (LeftSkiLoose == false && leftThightHingeJoint.jointAngle > MaxKneeAngle)
            {
                Debug.LogWarning("Knee fucked up: " + leftThightHingeJoint.jointAngle + " > 90");
                SetSkiLoose(true);
            }
        }

        /// <summary>
        /// After the jump point, every step recomputes Rigidbody2D.drag for the torso, thighs and
        /// skis from speed and orientation, scales vertical velocity, and adds lift and extra
        /// gravity to the skis; before that point the body drags are set to zero.
        /// </summary>
        private void UpdateDragLiftAndGravity()
        {
            if (SkijumperBehavior.jumpPointPassed)
            {
                // Becomes 5 when either ski's lowest point is above the head, meaning the jumper
                // is upside down; this makes the ski drag coefficient and the extra gravity five
                // times larger.
                var multiplier = 1f;

                if (rightSkiRenderer.bounds.min.y > Head.transform.position.y || 
                    leftSkiRenderer.bounds.min.y > Head.transform.position.y)
                {
                    multiplier = 5f;
                    Debug.DrawRay(rightSkiRenderer.bounds.min, Head.transform.position, Color.red, 1f);
                }
                else
                {
                    multiplier = 1;
                }


                // The coefficient follows the torso's own tilt, with a maximum of 0.05, and the
                // area is 0.1. The result is multiplied by Time.deltaTime before it becomes
                // Rigidbody2D.drag, and that drag then scales vertical velocity.
                Torso.drag = CalculateDrag(Torso, CalculateDragCoefficient(Torso, 0.05f), 0.1f) * Time.deltaTime;
                Torso.velocity = CalculateDragCausedGravity(Torso.velocity, Torso.drag);

                // The thigh drag takes its coefficient from the ski's angle, not the thigh's.
                LeftThight.drag = CalculateDrag(LeftThight, CalculateDragCoefficient(LeftSki, 0.04f), 0.1f) * Time.deltaTime;
                RightThight.drag = CalculateDrag(RightThight, CalculateDragCoefficient(RightSki, 0.04f), 0.1f) * Time.deltaTime;

                // Here the area term is also angle-based (|sin| times 0.14), so ski drag grows
                // with the square of |sin|. For example, |sin| 0.5, speed 25 and multiplier 1 give
                // 0.6377·625·0.07·0.64 ≈ 17.86, which becomes about 0.36 with a 0.02 step.
                RightSki.drag = CalculateDrag(RightSki, CalculateDragCoefficient(RightSki, multiplier * 1.28f), CalculateDragCoefficient(RightSki, 0.14f)) * Time.deltaTime;
                RightSki.velocity = CalculateDragCausedGravity(RightSki.velocity, RightSki.drag);

                LeftSki.drag = CalculateDrag(LeftSki, CalculateDragCoefficient(LeftSki, multiplier * 1.28f), CalculateDragCoefficient(LeftSki, 0.14f)) * Time.deltaTime;
                LeftSki.velocity = CalculateDragCausedGravity(LeftSki.velocity, LeftSki.drag);

                CalculateLift(RightSki);
                CalculateLift(LeftSki);

                // Adds force along Physics2D.gravity on each ski, scaled by the ski's |sin| times
                // 3, or times 15 when upside down; this comes on top of the body's normal gravity.
                RightSki.AddForce(Physics2D.gravity * CalculateDragCoefficient(RightSki, multiplier * 3));
                LeftSki.AddForce(Physics2D.gravity * CalculateDragCoefficient(LeftSki, multiplier * 3));
            }
            else
            {
                // Only these eight bodies are reset; the arms, the boots and all angular drag keep
                // their values.
                SetBodyDragsToZero();
            }
        }

        /// <summary>
        /// Scales only the y component by 1 + drag·Time.deltaTime. With a drag of 0.36 and a 0.02
        /// step, vertical speed grows about 0.7% per step in whatever direction it already points;
        /// x stays the same.
        /// </summary>
        private Vector2 CalculateDragCausedGravity(Vector2 velocity, float drag)
        {
            return new Vector2(velocity.x, velocity.y * (1 + drag * Time.deltaTime));
        }

        private void SetBodyDragsToZero()
        {
            Head.drag = 0;
            Torso.drag = 0;
            LeftLeg.drag = 0;
            RightLeg.drag = 0;
            LeftThight.drag = 0;
            RightThight.drag = 0;
            RightSki.drag = 0;
            LeftSki.drag = 0;
        }

        /// <summary>
        /// Lift uses the drag formula with a maximum coefficient of 1.28 and an area of 0.04 and is
        /// applied straight up, scaled by Time.deltaTime. It also sets angular drag to
        /// 200·lift·deltaTime, so a faster, more tilted ski turns less freely.
        /// </summary>
        private void CalculateLift(Rigidbody2D body)
        {
            float lift = CalculateDrag(body,
                                        CalculateDragCoefficient(body, 1.28f),
                                        0.04f);

            body.AddForce(lift * Vector2.up * Time.deltaTime);

            body.angularDrag = 200 * lift * Time.deltaTime;
            // Draws the unscaled lift in the Scene view for five seconds.
            Debug.DrawLine(body.transform.position, body.transform.position + lift * Vector3.up, Color.green, 5);
        }

        /// <summary>
        /// Returns 0.6377·v²·area·coefficient, where v is the body's speed magnitude in world units
        /// per second; for example, v 20, area 0.1 and coefficient 0.05 give 1.2754. Apart from the
        /// optional debug text, it changes nothing.
        /// </summary>
        private float CalculateDrag(Rigidbody2D body, float dragCoefficient, float frontlAreaSquare, bool debug = false)
        {
            float velocity = body.velocity.magnitude;
            float drag = 0.6377f * Mathf.Pow(velocity, 2) * frontlAreaSquare * dragCoefficient;
            if (debug)
            {
                ShowDebug("Drag  " + body.name + ": " + (drag * Time.deltaTime));
            }

            return drag;
        }


        /// <summary>
        /// Returns |sin(z)|·max, where z is the body's rotation multiplied by
        /// GameConstants.DegreeToRadianMultiplicator. The absolute value makes a tilt up or down
        /// count the same, so a sine of ±0.5 with a max of 1.28 gives 0.64.
        /// </summary>
        private float CalculateDragCoefficient(Rigidbody2D body, float max)
        {
            float angle = GameConstants.DegreeToRadianMultiplicator * body.transform.eulerAngles.z;
            float dragCoefficient = Mathf.Abs(Mathf.Sin(angle)) * max;

            return dragCoefficient;

        }

        /// <summary>
        /// Reapplies the flight pose on every physics step while the state is Jump.
        /// </summary>
        private void UpdateJump()
        {
            SetFlyingAngles();
        }

        /// <summary>
        /// Applies the fallen pose once, because SetFallenAngles sets the static guard itself.
        /// </summary>
        private void UpdateFallen()
        {
            if (!fallenAnglesSet)
            {
                Debug.Log("Set fallen angles");
                SetFallenAngles();
            }
        }

        /// <summary>
        /// In the air, it turns each boot and ski toward zero rotation according to the sign of its
        /// angle. On landing, the first step sets the both-feet landing pose and bends the legs of
        /// attached skis. After that, once the distance passes the hill's HS point, it waits for a
        /// thigh hinge above -30 and then switches to the squat pose once.
        /// </summary>
        private void UpdateBothFeet()
        {
            if (!behavior.IsLanded)
            {
                // A negative angle means clockwise, so positive (counterclockwise) torque turns
                // the ski back toward level.
                if (RightSkiRotationDegrees < 0)
                {
                    RightBoot.AddTorque(5);
                    RightSki.AddTorque(5);
                }
                else
                {
                    RightBoot.AddTorque(-5);
                    RightSki.AddTorque(-3);
                }
                if (LeftSkiRotationDegrees < 0)
                {
                    LeftBoot.AddTorque(5);
                    LeftSki.AddTorque(3);
                }
                else
                {
                    LeftBoot.AddTorque(-5);
                    LeftSki.AddTorque(-3);
                }
            }
            else
            {

                // The flag is static, so with several instances only the first one to land runs
                // this block until Start resets it.
                if (!bothFeetAnglesSet)
                {
                    SetBothFeetTogetherLandingAngles();
                    bothFeetAnglesSet = true;
                    SetGravityScale(WeightRatio);

                    if (!LeftSkiLoose)
                    {
                        LeftThight.AddTorque(-1200);
                        LeftLeg.AddTorque(-300);
                    }
                    if (!RightSkiLoose)
                    {
                        RightLeg.AddTorque(-300);
                        RightThight.AddTorque(-1200);
                    }
                }
                else
                {
                    // The squat check runs only past the HS point, and only once per instance
                    // because bothFeetAngleReset guards it.
                    if (pointsService.CurrentJump.Distance > pointsService.CurrentJump.Hill.HSPoint &&
                        !bothFeetAngleReset)
                    {
                        // One thigh above -30 is enough; for example, -25 on the left triggers it
                        // even if the right is at -40.
                        if (leftThightHingeJoint.jointAngle > -30 || rightThightHingeJoint.jointAngle > -30)
                        {
                            bothFeetAngleReset = true;
                            SkijumperBehavior.HasSquat = true;
                            SetSquatAngle();
                            LeftThight.AddTorque(500);
                            RightThight.AddTorque(500);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps each leg hinge near its limits on the in-run. Above the max, the leg's spin is
        /// stopped and a torque of -8 pushes it back. Within AngleLimitThreshold of the min, the
        /// spin is stopped and a small 0.05 torque is added. In between, only the hinge motor is
        /// turned off. For example, with min 20, an angle of 24 gives 24 - 5 = 19 &lt; 20 and takes
        /// the second branch.
        /// </summary>
        private void UpdateSliding()
        {
            float torque = -8;
            if (leftLegHingeJoint.jointAngle > leftLegHingeJoint.limits.max)
            {
                LeftLeg.angularVelocity = 0;
                LeftLeg.AddTorque(torque, ForceMode2D.Force);
            }
            else if (leftLegHingeJoint.jointAngle - AngleLimitThreshold < leftLegHingeJoint.limits.min)
            {
                LeftLeg.angularVelocity = 0;
                leftLegHingeJoint.useMotor = false;
                LeftLeg.AddTorque(0.05f, ForceMode2D.Force);
            }
            else
            {
                leftLegHingeJoint.useMotor = false;
            }

            if (rightLegHingeJoint.jointAngle > rightLegHingeJoint.limits.max)
            {
                RightLeg.angularVelocity = 0;
                RightLeg.AddTorque(torque, ForceMode2D.Force);
            }
            else if (rightLegHingeJoint.jointAngle - AngleLimitThreshold < rightLegHingeJoint.limits.min)
            {
                RightLeg.angularVelocity = 0;
                rightLegHingeJoint.useMotor = false;
                RightLeg.AddTorque(0.05f, ForceMode2D.Force);
            }
            else
            {
                rightLegHingeJoint.useMotor = false;
            }
        }

        /// <summary>
        /// Sets each ski's drag from its raw eulerAngles.z in [0, 360): above second, drag is max
        /// times the sine of the scaled angle, and otherwise it is max. For example, with first 10
        /// and second 20, a z of 30 uses the sine, while 15 and 5 both get max.
        /// </summary>
        private void SetSkiDrag(Rigidbody2D Left, Rigidbody2D Right, float max, float first, float second)
        {
            if (Left.transform.eulerAngles.z >= first)
            {
                if (Left.transform.eulerAngles.z > second)
                {
                    Left.drag = max * Mathf.Sin(GameConstants.DegreeToRadianMultiplicator * Left.transform.eulerAngles.z);
                }
                else
                {
                    Left.drag = max;
                }
            }
            else
            {
                Left.drag = max;
            }
            if (Right.transform.eulerAngles.z >= first)
            {
                if (Right.transform.eulerAngles.z > second)
                {
                    Right.drag = max * Mathf.Sin(GameConstants.DegreeToRadianMultiplicator * Right.transform.eulerAngles.z);
                }
                else
                {
                    Right.drag = max;
                }
            }
            else
            {
                Right.drag = max;
            }
        }

        /// <summary>
        /// Draws only in the editor while flying: a unit sphere at the right ski and the AirDrag
        /// vector starting from it.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (IsFlying)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(RightSki.transform.position, 1);
                Gizmos.DrawRay(RightSki.transform.position, AirDrag);
            }
        }

        /// <summary>
        /// Applies the telemark landing pose once, guarded by the static TelemarkLandingAngles, and
        /// at the same time sets gravity back to WeightRatio.
        /// </summary>
        private void UpdateTelemark()
        {
            if (!TelemarkLandingAngles)
            {
                SetTelemarkLandingAngles();
                TelemarkLandingAngles = true;
                SetGravityScale(WeightRatio);
            }
        }

        /// <summary>
        /// Squat after a long landing: thighs at -50..-40, torso at 30..40 and both arms at
        /// -150..-152.
        /// </summary>
        private void SetSquatAngle()
        {
            PhysicsHelper.SetJointLimits(leftThightHingeJoint, -50, -40);
            PhysicsHelper.SetJointLimits(rightThightHingeJoint, -50, -40);

            PhysicsHelper.SetJointLimits(torsoHingeJoints, 30, 40);

            PhysicsHelper.SetJointLimits(leftArmHingeJoint, -150, -152);
            PhysicsHelper.SetJointLimits(rightArmHingeJoint, -150, -152);
        }

        /// <summary>
        /// The telemark stance is asymmetric. The right thigh has a 0..30 range and the right leg
        /// 30..55, while the left thigh is pinned to -42..-40 and the left leg to 10..45; the two
        /// boot springs also get different settings.
        /// </summary>
        private void SetTelemarkLandingAngles()
        {

            PhysicsHelper.SetJointLimits(headHingeJoint, 10, 15);
            PhysicsHelper.SetJointLimits(leftArmHingeJoint, -120, -122);
            PhysicsHelper.SetJointLimits(rightArmHingeJoint, -230, -240);

            // As in the other landing poses, the torso limits are written directly only when there
            // are exactly two torso hinges.
            if (torsoHingeJoints.Length == 2)
            {
                var torsoHingeJoint1Limits = new JointAngleLimits2D()
                {
                    min = 0,
                    max = -20
                };
                torsoHingeJoints[0].useLimits = true;
                torsoHingeJoints[0].limits = torsoHingeJoint1Limits;


                var torsoHingeJoint2Limits = new JointAngleLimits2D()
                {
                    min = -40,
                    max = -45
                };
                torsoHingeJoints[1].useLimits = true;
                torsoHingeJoints[1].limits = torsoHingeJoint2Limits;
            }
            PhysicsHelper.SetJointLimits(rightThightHingeJoint, 0, 30);
            PhysicsHelper.SetJointLimits(leftThightHingeJoint, -42, -40);

            PhysicsHelper.SetJointLimits(rightLegHingeJoint, 30, 55, true);
            PhysicsHelper.SetJointLimits(leftLegHingeJoint, 10, 45, true);

            if (RightSkiLoose == false)
            {
                PhysicsHelper.EnableDistanceJoint2D(rightLegDistanceJoint, true);
                PhysicsHelper.SetJointLimits(rightBootHingeJoint, 10, 90);
                PhysicsHelper.EnableSpringJoint2D(rightBootSpringJoint, true, .5f, 10);
            }
            if (LeftSkiLoose == false)
            {
                PhysicsHelper.EnableDistanceJoint2D(leftLegDistanceJoint, true, 1f);
                PhysicsHelper.SetJointLimits(leftBootHingeJoint, 0, 3, true); 
                PhysicsHelper.EnableSpringJoint2D(leftBootSpringJoint, true, 0f, 100);
            }
        }

        /// <summary>
        /// Parallel landing: both thighs at -20..-10 and the torso at 10..20. For each attached
        /// ski, the leg hinge, boot hinge, leg distance joint (0.85) and boot spring get the same
        /// values on both sides.
        /// </summary>
        private void SetBothFeetTogetherLandingAngles()
        {
            PhysicsHelper.SetJointLimits(leftThightHingeJoint, -20, -10);
            PhysicsHelper.SetJointLimits(rightThightHingeJoint, -20, -10);

            PhysicsHelper.SetJointLimits(torsoHingeJoints, 10, 20);

            if (LeftSkiLoose == false)
            {
                PhysicsHelper.SetJointLimits(leftLegHingeJoint, 35, 37, true);
                PhysicsHelper.SetJointLimits(leftBootHingeJoint, 0, 3, true);
                PhysicsHelper.EnableDistanceJoint2D(leftLegDistanceJoint, true, 0.85f);
                PhysicsHelper.EnableSpringJoint2D(leftBootSpringJoint, true, 0f, 100);
            }
            if (RightSkiLoose == false)
            {
                PhysicsHelper.SetJointLimits(rightLegHingeJoint, 35, 37, true);
                PhysicsHelper.SetJointLimits(rightBootHingeJoint, 0, 3, true);
                PhysicsHelper.EnableDistanceJoint2D(rightLegDistanceJoint, true, 0.85f);
                PhysicsHelper.EnableSpringJoint2D(rightBootSpringJoint, true, 0f, 100);
            }
        }

        /// <summary>
        /// Sets fallenAnglesSet first, so UpdateFallen does not call it again. The arms get a wide
        /// -180..0 range and the torso 10..90, while thighs and legs get narrow bands; the boot
        /// hinges are left as they are.
        /// </summary>
        private void SetFallenAngles()
        {
            fallenAnglesSet = true;
            PhysicsHelper.SetJointLimits(headHingeJoint, 10, 15);
            PhysicsHelper.SetJointLimits(leftArmHingeJoint, -180, 0);
            PhysicsHelper.SetJointLimits(rightArmHingeJoint, -180, 0);

            PhysicsHelper.SetJointLimits(torsoHingeJoints, 10, 90);

            PhysicsHelper.SetJointLimits(rightThightHingeJoint, 0, 5);
            PhysicsHelper.SetJointLimits(leftThightHingeJoint, 0, 5);

            PhysicsHelper.SetJointLimits(leftLegHingeJoint, 30, 32);
            PhysicsHelper.SetJointLimits(rightLegHingeJoint, 30, 32);
        }

        /// <summary>
        /// true frees the left ski and false the right one. The boot spring and hinge are switched
        /// off, the leg distance joint is disabled, the loose flag is set, and the fallen pose is
        /// applied to the whole body; calling it again for the same side repeats the same settings.
        /// </summary>
        public void SetSkiLoose(bool left)
        {
            if (left) 
            { 
                leftBootSpringJoint.enabled = false;
                leftBootHingeJoint.enabled = false;
                PhysicsHelper.EnableDistanceJoint2D(leftLegDistanceJoint, false, 0.85f);
                LeftSkiLoose = true;
            }
            else
            {
                rightBootSpringJoint.enabled = false;
                rightBootHingeJoint.enabled = false;
                PhysicsHelper.EnableDistanceJoint2D(rightLegDistanceJoint, false, 0.85f);
                RightSkiLoose = true;
            }
            SetFallenAngles();
        }

        /// <summary>
        /// Sets the same gravity scale on all twelve bodies.
        /// </summary>
        private void SetGravityScale(float gravityScale)
        {
            Head.gravityScale = gravityScale;
            Torso.gravityScale = gravityScale;

            RightArm.gravityScale = gravityScale;
            RightBoot.gravityScale = gravityScale;
            RightLeg.gravityScale = gravityScale;
            RightSki.gravityScale = gravityScale;
            RightThight.gravityScale = gravityScale;

            LeftArm.gravityScale = gravityScale;
            LeftBoot.gravityScale = gravityScale;
            LeftLeg.gravityScale = gravityScale;
            LeftSki.gravityScale = gravityScale;
            LeftThight.gravityScale = gravityScale;
        }

        /// <summary>
        /// Kinematic bodies are not moved by forces or gravity; Wait turns this on and Sliding
        /// turns it off.
        /// </summary>
        public void SetKinematic(bool kinematic)
        {
            Head.isKinematic = kinematic;
            Torso.isKinematic = kinematic;

            RightArm.isKinematic = kinematic;
            RightBoot.isKinematic = kinematic;
            RightLeg.isKinematic = kinematic;
            RightSki.isKinematic = kinematic;
            RightThight.isKinematic = kinematic;

            LeftArm.isKinematic = kinematic;
            LeftBoot.isKinematic = kinematic;
            LeftLeg.isKinematic = kinematic;
            LeftSki.isKinematic = kinematic;
            LeftThight.isKinematic = kinematic;
        }

        /// <summary>
        /// Sets the same angular velocity on the ten body parts and, when skis is true, on both
        /// skis as well; Fly passes 0 to stop all spin after calling Jump.
        /// </summary>
        private void SetRotations(float angularVelocity, bool skis)
        {
            Head.angularVelocity = angularVelocity;
            Torso.angularVelocity = angularVelocity;

            RightArm.angularVelocity = angularVelocity;
            RightBoot.angularVelocity = angularVelocity;
            RightLeg.angularVelocity = angularVelocity;
            RightThight.angularVelocity = angularVelocity;

            LeftArm.angularVelocity = angularVelocity;
            LeftBoot.angularVelocity = angularVelocity;
            LeftLeg.angularVelocity = angularVelocity;
            LeftThight.angularVelocity = angularVelocity;

            if (skis)
            {
                LeftSki.angularVelocity = angularVelocity;
                RightSki.angularVelocity = angularVelocity;
            }

        }
    }
}
