/*
 * Handles one body part's collisions with landing-tagged colliders. On each such hit, it decides
 * between a fall and a bottom touch from the part's tag and the squat flag. The first landing
 * contact in a round shakes the camera, plays a sound, spawns snow, measures and scales the
 * distance, logs analytics and passes the distance to Gameplay. A hit on any part except a boot
 * that is harder than the physics DamageLimit also marks a fall. State is shared through
 * SkijumperBehavior's static flags and the first jumper, hill and Gameplay found in the scene.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Extensions;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.GameObjects;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    public class SkijumperCollision : MonoBehaviour
    {
        public AudioClip collisionClip;
        public bool playSoundOnCollision;
        private SkijumperBehavior behavior;
        private SkijumperPhysicsBehavior physics;
        private Gameplay gameplayState;
        private HillGameObject hillObject;
        Vector2 landingPoint;
        private CameraShake shake;
        private AudioSource landingThumb;
        private Rigidbody2D body;


        /// <summary>
        /// The AudioSource is created only when a clip is assigned; Update and the landing code
        /// both check collisionClip before using it.
        /// </summary>
        void Awake()
        {
            gameplayState = FindObjectOfType<Gameplay>();
            behavior = FindObjectOfType<SkijumperBehavior>();
            physics = FindObjectOfType<SkijumperPhysicsBehavior>();
            hillObject = FindObjectOfType<HillGameObject>();
            shake = Camera.main.GetComponent<CameraShake>();
            body = GetComponent<Rigidbody2D>();

            if (collisionClip != null)
            {
                landingThumb = SetupAudioSource(collisionClip);
            }
        }

        /// <summary>
        /// Adds a non-looping AudioSource with no Doppler shift and the game's current volume.
        /// </summary>
        AudioSource SetupAudioSource(AudioClip clip)
        {
            AudioSource thumb = gameObject.AddComponent<AudioSource>();
            thumb.clip = clip;
            thumb.volume = GameManager.Instance().Volume;
            thumb.loop = false;
            thumb.minDistance = 5;
            thumb.maxDistance = 500;
            thumb.dopplerLevel = 0;
            return thumb;
        }

        /// <summary>
        /// Keeps the sound at the game volume each frame, so volume changes apply before a later
        /// landing.
        /// </summary>
        void Update()
        {
            if (playSoundOnCollision && collisionClip != null)
            {
                landingThumb.volume = GameManager.Instance().Volume;
            }
        }

        /// <summary>
        /// After the distance has been measured, draws a one-unit line up from this instance's
        /// landing point and a small red sphere at its top.
        /// </summary>
        void OnDrawGizmos()
        {


            if (SkijumperBehavior.DistanceCalculated)
            {
                Gizmos.DrawLine(landingPoint, landingPoint + Vector2.up);
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(landingPoint + Vector2.up, 0.1f);
            }
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.gameObject.tag == Tags.Landing)
            {
                // This is the normal part of the relative velocity times this part's mass: a
                // normal of (0,1), a relative velocity of (2,6) and a mass of 1.5 give 9.
                var impactForce = Vector3.Dot(coll.contacts[0].normal, coll.relativeVelocity) * body.mass;

                if (!SkijumperBehavior.HasFallen)
                {
                    // The head always counts as a fall; the thighs and torso count only when not
                    // squatting, and a squatting torso records a bottom touch instead.
                    if (body.tag == Tags.Head || (body.tag == Tags.Thight_Right && !SkijumperBehavior.HasSquat)
                        || (body.tag == Tags.Thight_Left && !SkijumperBehavior.HasSquat)
                        || (body.tag == Tags.Torso && !SkijumperBehavior.HasSquat))
                    {
                        SkijumperBehavior.HasFallen = true;
                        behavior.State = SkijumperState.Fallen;
                    }
                    else if (body.tag == Tags.Torso && SkijumperBehavior.HasSquat)
                    {
                        SkijumperBehavior.HasBottomTouched = true;
                    }
                }

                // Because DistanceCalculated is static, only the first landing contact of any body
                // part is measured, until Initialize clears the flag.
                if (!SkijumperBehavior.DistanceCalculated)
                {
                    if (behavior.State != SkijumperState.BothFeet || behavior.State != SkijumperState.Completed)
                    {

                        shake.ShakeCamera();
                        if (playSoundOnCollision && collisionClip != null) { landingThumb.Play(); }
                        behavior.IsLanded = true; behavior.IsFlying = false;
                        SkijumperBehavior.DistanceCalculated = true;

                        landingPoint = coll.contacts[0].point;
                        Vector2 normal = coll.contacts[0].normal;
                        Vector2 rotatedNormal = normal.Rotate(90.0f);
                        Instantiate(behavior.SnowSplash, landingPoint, new Quaternion(landingPoint.x, rotatedNormal.y, 0, 0));
                        // The distance comes from DistanceHelper, using the landing area in world
                        // coordinates, the jump point and the contact point, and is then scaled by
                        // DistanceMultiplyer.
                        var distance = DistanceHelper.CalculateEntityDistance(DistanceHelper.CalculateToWorldCoordinates(hillObject.Landing), hillObject.JumpPoint.transform.position, landingPoint, true);
                        distance = GameConstants.DistanceMultiplyer * distance;
                        Analytics.CustomEvent(AnalyticsEvents.JumpDistance, new Dictionary<string, object> {
                            { "distance",  distance},
                            { "hill", GameManager.Instance().HillService.CurrentHill.Name },
                            { "landingPoint", landingPoint.ToString() }
                        });
                        gameplayState.SetLandingPoint(landingPoint);
                        gameplayState.SetDistange(distance);
                    }
                }

                // This check is separate from the fall rules above; it sets only State, so
                // HasFallen, and with it the experience award, is unchanged.
                if (impactForce > physics.DamageLimit && body.tag != Tags.Boot_Left && body.tag != Tags.Boot_Right)
                {
                    shake.ShakeCamera();
                    behavior.State = SkijumperState.Fallen;
                }

            }
        }
    }

}
