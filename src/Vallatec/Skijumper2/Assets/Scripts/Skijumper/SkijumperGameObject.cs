/*
 * Wraps one ski jumper for the input controller: state is read from SkijumperBehavior, and each
 * command, from flight-angle changes to landing, is forwarded to SkijumperPhysicsBehavior. A
 * transition copies the current state into previousState before setting the new one. Awake colours
 * the body sprites from the settings service, falling back to the inspector colours. It sets
 * westColor by the current event's IsLeader, moves the jumper to z = -1.5 and replays the
 * behavior's existing state so physics matches it.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.ScriptableObjects.Variables;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    [RequireComponent(typeof(SkijumperBehavior))]
    [RequireComponent(typeof(SkijumperPhysicsBehavior))]
    public class SkijumperGameObject : MonoBehaviour
    {
        /// <summary>
        /// Awake and the state methods dereference both references without null checks.
        /// </summary>
        public SkijumperBehavior behavior;
        public SkijumperPhysicsBehavior physicsBehavior;
        /// <summary>
        /// Incremented in the constructor and decremented in the finalizer, so it counts managed
        /// instances not yet garbage-collected rather than jumpers present in the scene.
        /// </summary>
        private static int skijumperCount = 0;
        
        public SpriteRenderer westColor;
        
        
        private ISettingsService settingsService;
        public ColorVariable westLeaderColor;

        public SkijumperGameObject()
        {
            skijumperCount++;
        }

        /// <summary>
        /// Read-only view of behavior.State; changes go through the methods below.
        /// </summary>
        public SkijumperState SkijumperState
        {
            get { return behavior.State; }
        }

        public void IncreaseFlyAngle(float delta)
        {
            physicsBehavior.IncreaseFlyAngle(delta);
        }

        public void DecreaseFlyAngle(float delta)
        {
            physicsBehavior.DecreaseFlyAngle(delta);
        }

        public void LandingBalanceLeft(float value)
        {
            physicsBehavior.LandingBalanceLeft(value);
        }

        public void LandingBalanceRight(float value)
        {
            physicsBehavior.LandingBalanceRight(value);
        }

        /// <summary>
        /// Skijumper is waiting for take off
        /// </summary>
        public void Wait()
        {
            physicsBehavior.Wait();
        }

        /// <summary>
        /// Fallback colours, applied only when the settings service is null.
        /// </summary>
        [HeaderAttribute("Colors")]
        public Color SkiLeftColor =Color.blue;

        public Color SkiRightColor = Color.red;
        public Color HelmetColor = Color.cyan;
        public Color GogglesColor = Color.red;
        public Color GoggleStringColor = Color.black;
        public Color TorsoColor = Color.blue;
        public Color HandColors = Color.magenta;
        public Color LegColors =Color.white;
        public Color BootColors = Color.green;

        ~SkijumperGameObject()
        {
            skijumperCount--;
        }

        private void Awake()
        {
            Debug.Log("Skijumper GameObject awake");
            settingsService = GameManager.Instance().SettingsService;
            // A null CurrentEvent counts as not leader and gives white.
            if (GameManager.Instance().PointsService.CurrentEvent != null && GameManager.Instance().PointsService.CurrentEvent.IsLeader)
            {
                westColor.color = westLeaderColor.Value;
            }
            else
            {
                westColor.color = Color.white;
            }
            // Both arms take the one hand colour, and each leg and thigh the one leg colour.
            if (settingsService != null)
            {
                Debug.Log("Settings colors from settings service");

                physicsBehavior.LeftSki.GetComponent<SpriteRenderer>().color = settingsService.SkiLeft;
                physicsBehavior.RightSki.GetComponent<SpriteRenderer>().color = settingsService.SkiRight;
                physicsBehavior.Helmet.GetComponent<SpriteRenderer>().color = settingsService.Helmet;
                physicsBehavior.Goggles.GetComponent<SpriteRenderer>().color = settingsService.Goggles;
                physicsBehavior.GogglesString.GetComponent<SpriteRenderer>().color = settingsService.GogglesString;

                physicsBehavior.Torso.GetComponent<SpriteRenderer>().color = settingsService.Torso;


                physicsBehavior.LeftArm.GetComponent<SpriteRenderer>().color = settingsService.Hand;
                physicsBehavior.RightArm.GetComponent<SpriteRenderer>().color = settingsService.Hand;


                physicsBehavior.LeftLeg.GetComponent<SpriteRenderer>().color = settingsService.Leg;
                physicsBehavior.LeftThight.GetComponent<SpriteRenderer>().color = settingsService.Leg;

                physicsBehavior.RightLeg.GetComponent<SpriteRenderer>().color = settingsService.Leg;
                physicsBehavior.RightThight.GetComponent<SpriteRenderer>().color = settingsService.Leg;


                physicsBehavior.LeftBoot.GetComponent<SpriteRenderer>().color =settingsService.Boot;
                physicsBehavior.RightBoot.GetComponent<SpriteRenderer>().color = settingsService.Boot;
            }
            else
            {
                Debug.LogError("Unable to initialize SettingsService!");
                physicsBehavior.LeftSki.GetComponent<SpriteRenderer>().color = SkiLeftColor;
                physicsBehavior.RightSki.GetComponent<SpriteRenderer>().color = SkiRightColor;
                physicsBehavior.Helmet.GetComponent<SpriteRenderer>().color = HelmetColor;
                physicsBehavior.Goggles.GetComponent<SpriteRenderer>().color = GogglesColor;
                physicsBehavior.GogglesString.GetComponent<SpriteRenderer>().color = GoggleStringColor;

                physicsBehavior.Torso.GetComponent<SpriteRenderer>().color = TorsoColor;


                physicsBehavior.LeftArm.GetComponent<SpriteRenderer>().color = HandColors;
                physicsBehavior.RightArm.GetComponent<SpriteRenderer>().color = HandColors;


                physicsBehavior.LeftLeg.GetComponent<SpriteRenderer>().color = LegColors;
                physicsBehavior.LeftThight.GetComponent<SpriteRenderer>().color = LegColors;

                physicsBehavior.RightLeg.GetComponent<SpriteRenderer>().color = LegColors;
                physicsBehavior.RightThight.GetComponent<SpriteRenderer>().color = LegColors;


                physicsBehavior.LeftBoot.GetComponent<SpriteRenderer>().color = BootColors;
                physicsBehavior.RightBoot.GetComponent<SpriteRenderer>().color = BootColors;
            }

            // Only z changes, so x and y keep the spawn position.
            Vector3 pos = transform.position;
            pos.z = -1.5f;
            transform.position =  pos;
            
            // Replays the stored state through the controller's own methods, so physics starts in
            // step. This also overwrites previousState with the current state, and replaying
            // Sliding raises SkijumperStartEvent; Flying uses a zero direction, Fallen and
            // Completed only log, and Jump and DNS do nothing.
            switch (SkijumperState)
            {
                case SkijumperState.BothFeet:
                    BothFeet();
                    break;
                case SkijumperState.Flying:
                    Fly(Vector3.zero);
                    break;
                case SkijumperState.Telemark:
                    Telemark();
                    break;
                case SkijumperState.Sliding:
                    Sliding();
                    break;
                case SkijumperState.Wait:
                    Wait();
                    break;
                case SkijumperState.Jump:
                    break;
                case SkijumperState.Fallen:
                    Fallen();
                    break;
                case SkijumperState.Completed:
                    Completed();
                    break;
                case SkijumperState.DNS:
                    break;
                default:
                    throw new System.Exception("Unknown skijumper state: " + behavior.State.ToString());
            }
        }

        /// <summary>
        /// Set telemark state
        /// </summary>
        public void Telemark()
        {
            SetState(SkijumperState.Telemark);

            physicsBehavior.Telemark();
        }

        /// <summary>
        /// Raises SkijumperStartEvent before the state changes, then switches physics to sliding.
        /// </summary>
        public void Sliding()
        {
            EventManager.Instance.Raise(new SkijumperStartEvent());
            SetState(SkijumperState.Sliding);
            physicsBehavior.Sliding();
        }

        /// <summary>
        /// Unlike Telemark and Sliding, physics is told first and the state is set afterwards.
        /// </summary>
        public void Fly(Vector3 direction)
        {
            physicsBehavior.Fly(direction);

            SetState(SkijumperState.Flying);
        }

        /// <summary>
        /// Keeps one step of history: previousState gets the old value even when the new state
        /// equals it.
        /// </summary>
        private void SetState(SkijumperState state)
        {
            behavior.previousState = behavior.State;
            behavior.State = state;
        }

        /// <summary>
        /// Set state to boot on ground
        /// </summary>
        public void BothFeet()
        {
            // The same two steps as SetState, written inline.
            behavior.previousState = behavior.State;
            behavior.State = SkijumperState.BothFeet;
            physicsBehavior.BothFeet();
        }


        private void Fallen()
        {
            Debug.Log("Fallen");
        }


        private void Completed()
        {
            Debug.Log("COmpleted");
        }
    }
}
